/*
 * Zooms the dollhouse with the mouse wheel while the view is inside it.
 */
using UiKit.TourInput;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.InputSystem;

namespace App.Ui.TourInput
{
    public class TourInputZoom : TourInputBase
    {
        [SerializeField] private InputActionReference mouseWheelReference;

        private void Update()
        {
            // Outside the dollhouse the frame is skipped.
            if (dollModule == null || dollModule.IsInDollhouse == false)
                return;
            WheelMouse();
        }
        private void WheelMouse()
        {
            Vector2 wheel = ReadInputAction.ReadVector2Value(mouseWheelReference);
            // Only the sign of the wheel is kept: a wheel.y of 120 or 0.3 sends 10, and -0.5 sends
            // -10. Values within float.Epsilon of zero send nothing.
            if (Mathf.Abs(wheel.y) > float.Epsilon)
                dollModule.Zoom.OnNext(10f * Mathf.Sign(wheel.y));
        }
    }
}
