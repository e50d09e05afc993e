/*
 * Treats a short touch as a tap during a tour. The started callback records the touch position one
 * frame later; when the action performs and the touch has moved no more than the drag threshold,
 * the tap goes to whatever it hits first. Screen-space UI swallows it, a nearer overlay hit clicks
 * its reticle, and a world hit clicks a reticle or else sends the hit point to the tour as
 * RawPoint.
 */
using Cysharp.Threading.Tasks;
using UiKit.Base;
using UiKit.Reticle;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.TourInput
{
    public class TourInputTap : TourInputBase
    {
        [SerializeField]
        private InputActionReference touchPosition;
        [SerializeField]
        private InputActionReference actionMoveTour;
        [Inject]
        private readonly CameraMarker cameraMarker;
        private Vector2 movePosition;

        protected override void TourLaunchStatusPlaying(Domain.Entities.TourLaunchStatus.Playing playing)
        {
            base.TourLaunchStatusPlaying(playing);
            
            actionMoveTour.action.started += ActionStartMoveTour;
            actionMoveTour.action.performed += ActionMoveTour;
        }

        protected override void TourLaunchStatusStopping()
        {
            base.TourLaunchStatusStopping();
            
            actionMoveTour.action.started -= ActionStartMoveTour;
            actionMoveTour.action.performed -= ActionMoveTour;
        }

        private async void ActionStartMoveTour(InputAction.CallbackContext context)
        {
            // The start position is read one frame later, at PreLateUpdate, not inside the
            // callback.
            await UniTask.DelayFrame(1, PlayerLoopTiming.PreLateUpdate);
            movePosition = touchPosition.ReadVector2Value();
        }

        private void ActionMoveTour(InputAction.CallbackContext context)
        {
            if (tourObject is null)
            {
                return;
            }
            
            var distance = movePosition - touchPosition.ReadVector2Value();
            var magnitudeSquared = distance.sqrMagnitude;

            // Squared distance is compared with 100: a move of 8 pixels (64) still counts as a
            // tap, while 11 pixels (121) is a drag and is ignored.
            if (magnitudeSquared > DragThreshold)
            {
                return;
            }

            var position = touchPosition.ReadVector2Value();

            var uiRaycastResult = RaycastUtil.RaycastScreenspaceUI(position);
            var overlayRaycastResult = RaycastUtil.RaycastUI(position);
            var worldRaycastResult = RaycastUtil.RaycastWorld(cameraMarker.Camera, position);

            if (uiRaycastResult is not null)
            {
                return;
            }

            if (overlayRaycastResult is not null)
            {
                // The overlay wins only if the world raycast missed or hit farther away; otherwise
                // the world branch below handles the tap.
                if (worldRaycastResult is null
                    || overlayRaycastResult.Value.distance < worldRaycastResult.Value.distance)
                {
                    IReticleChangeClick reticle = overlayRaycastResult.Value.gameObject.GetComponent<IReticleChangeClick>();
                    if (reticle is not null)
                    {
                        reticle.Click();
                    }

                    return;
                }
            }

            if (worldRaycastResult is not null)
            {
                // The collider is checked before GetComponent; a hit without a collider sends its
                // point.
                var reticle = worldRaycastResult.Value.collider == null
                    ? null
                    : worldRaycastResult.Value.collider.gameObject.GetComponent<IReticleChangeClick>();

                if (reticle is not null)
                {
                    reticle.Click();
                    return;
                }

                tourObject.RawPoint.OnNext(worldRaycastResult.Value.point);
            }
        }
    }
}
