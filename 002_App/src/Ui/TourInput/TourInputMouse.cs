/*
 * Sets what both mouse-hold inputs may do according to the display mode, subscribing on Start.
 * VrMode limits them to dollhouse rotation; any other mode allows rotation and highlighting.
 */
using UiKit.TourInput;
using UiKit.Utils;
using UiKit.VR;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace App.Ui.TourInput
{
    public class TourInputMouse : MonoBehaviour
    {
        [SerializeField] private InputActionReference actionRotationTour;
        [SerializeField] private InputActionReference actionMoveTour;
        [SerializeField] private InputActionReference mousePositionReference;
        [SerializeField] private InputActionReference mouseWheelReference;

        [Inject] private IDisplayModeRepository displayModeRepository;

        [SerializeField] private TourInputHold leftMouse;
        [SerializeField] private TourInputHold rightMouse;

        private void Start()
        {
            displayModeRepository.DisplayModeAsObservable().Subscribe(ChangeMode);
        }

        private void ChangeMode(DisplayMode displayMode)
        {
            // Both holds always get the same permission, and each new display mode value
            // overwrites the previous one.
            TourInputHold.Permission permission = (displayMode == DisplayMode.VrMode)?TourInputHold.Permission.rotationDollhouseOnly:TourInputHold.Permission.rotationAndHighlighting;
            leftMouse.SetPermission(permission);
            rightMouse.SetPermission(permission);
        }
    }
}
