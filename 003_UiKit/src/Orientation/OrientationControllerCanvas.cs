/*
 * Switches a CanvasScaler between matching width and matching height as the screen orientation
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.Orientation
{
    [RequireComponent(typeof(CanvasScaler))]
    public class OrientationControllerCanvas : OrientationControllerBase
    {
        private CanvasScaler canvas;

        protected override void ChangeOrientation(ScreenOrientation screenOrientation)
        {
            if(canvas == null)
            {
                canvas = gameObject.GetComponent<CanvasScaler>();
            }

            // Portrait and upside-down portrait match height (1). Every other value matches width
            // (0), including LandscapeLeft.
            canvas.matchWidthOrHeight = screenOrientation is ScreenOrientation.Portrait or ScreenOrientation.PortraitUpsideDown ? 1 : 0;
        }
    }
}
