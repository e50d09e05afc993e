/*
 * Handles a single finger held on the screen during a tour, deciding between rotating the view and
 * highlighting the touched object. ActionStartHold raycasts the touch point and sets the Hold
 * state; Update turns a drag beyond the drag threshold into rotation; UpdateHighlighting, run on
 * the action's performed callback and then each frame, keeps the highlight while the finger stays
 * on the same object. Permission limits which paths are open and can change mid-hold through
 * SetPermission; a cancel, a second finger or a stopped tour resets to stop and clears the
 * highlight.
 */
using System;
using Cysharp.Threading.Tasks;
using UiKit.Base;
using UiKit.Highlighting;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.TourInput
{
    public class TourInputHold : TourInputBase
    {
        [SerializeField]
        private InputActionReference touchPosition;
        [SerializeField]
        private InputActionReference actionRotationTour;
        [SerializeField]
        private bool rotateDollhouse = true;
        /// <summary>
        /// Checked at every step, so its value decides both how a hold starts and what it may turn
        /// into.
        /// </summary>
        [SerializeField]
        private Permission permission = Permission.rotationAndHighlighting;
        /// <summary>
        /// When false, regular rotation keeps only the horizontal part of the drag; dollhouse
        /// rotation and panning are not affected.
        /// </summary>
        [HideInInspector] 
        public bool AllowVerticalRotation = true;

        [Inject]
        private readonly CameraMarker cameraMarker;
        [Inject]
        private readonly HighlightingPresenter highlightingPresenter;

        /// <summary>
        /// Current step of the hold state machine; stop means no hold is being tracked.
        /// </summary>
        private Hold hold;
        /// <summary>
        /// Highlightable object under the finger at the start of the hold; later raycasts must
        /// return this same object to keep it highlighted.
        /// </summary>
        private IHighlightingObject highlighting;
        /// <summary>
        /// Touch position at hold start, then updated on each rotating frame, so Update's delta is
        /// the total drag before rotation and the per-frame motion during it.
        /// </summary>
        private Vector2 lastPosition;

        public enum Permission
        {
            /// <summary>
            /// Ни вращения, ни подсветки нету
            /// </summary>
            nothing = 0,

            /// <summary>
            /// Тапом можно только вращать обзор
            /// </summary>
            rotationOnly = 1,

            /// <summary>
            /// Counts as rotation, but Update rotates only inside the dollhouse for this value;
            /// outside it the drag does nothing.
            /// </summary>
            rotationDollhouseOnly = 2,

            /// <summary>
            /// Тапом можно только подсвечивать элементы
            /// </summary>
            highlightingOnly = 3,

            /// <summary>
            /// Можно и вращать и подсвечивать
            /// </summary>
            rotationAndHighlighting = 4
        }

        /// <summary>
        /// Adjusts a hold already in progress to the new permission: nothing cancels it, the
        /// rotation-only values drop any highlighting step and narrow the combined wait to
        /// waitForRotation, and highlightingOnly drops the rotation steps and narrows it to
        /// waitForHighlighting. rotationAndHighlighting leaves the hold as it is.
        /// </summary>
        public void SetPermission(Permission value)
        {
            permission = value;
            switch (permission)
            {
                case Permission.nothing:
                    CanceledHold();
                    break;

                case Permission.rotationOnly:
                case Permission.rotationDollhouseOnly:
                    switch (hold)
                    {
                        case Hold.waitForHighlighting:
                        case Hold.highlighting:
                            CanceledHold();
                            break;

                        case Hold.waitForRotationOrHighlighting:
                            hold = Hold.waitForRotation;
                            break;
                    }

                    break;

                case Permission.highlightingOnly:
                    switch (hold)
                    {
                        case Hold.rotation:
                        case Hold.waitForRotation:
                            CanceledHold();
                            break;

                        case Hold.waitForRotationOrHighlighting:
                            hold = Hold.waitForHighlighting;
                            break;
                    }

                    break;
            }
        }

        private bool CanRotation => 
            permission == Permission.rotationOnly ||
            permission == Permission.rotationAndHighlighting ||
            permission == Permission.rotationDollhouseOnly;

        private bool CanHighlighting =>
            permission == Permission.highlightingOnly ||
            permission == Permission.rotationAndHighlighting;

        /// <summary>
        /// The base hook runs first, so tourObject and the modules are set before any hold callback
        /// can fire.
        /// </summary>
        protected override void TourLaunchStatusPlaying(Domain.Entities.TourLaunchStatus.Playing playing)
        {
            base.TourLaunchStatusPlaying(playing);
            
            actionRotationTour.action.started += ActionStartHold;
            actionRotationTour.action.performed += ActionPerformedHold;
            actionRotationTour.action.canceled += ActionCanceledHold;
        }

        protected override void TourLaunchStatusStopping()
        {
            base.TourLaunchStatusStopping();
            
            actionRotationTour.action.started -= ActionStartHold;
            actionRotationTour.action.performed -= ActionPerformedHold;
            actionRotationTour.action.canceled -= ActionCanceledHold;
            // Resets the hold and clears the highlight so nothing stays lit after the tour stops.
            hold = Hold.stop;
            highlighting = null;
            highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(null));
        }

        /// <summary>
        /// Nothing awaits this async void handler, so its state changes land one frame after the
        /// action starts.
        /// </summary>
        private async void ActionStartHold(InputAction.CallbackContext context)
        {
            
            await UniTask.DelayFrame(1, PlayerLoopTiming.PreLateUpdate);

            // Any earlier hold and highlight are cleared before the new touch is classified.
            CanceledHold();

            if (permission == Permission.nothing)
            {
                return;
            }

            // With more than one finger the hold stays stop.
            if (Input.touchCount > 1)
            {
                return;
            }

            var position = touchPosition.ReadVector2Value();
            
            var uiRaycastResult = RaycastUtil.RaycastScreenspaceUI(position);
            var overlayRaycastResult = RaycastUtil.RaycastUI(position);
            var worldRaycastResult = RaycastUtil.RaycastWorld(cameraMarker.Camera, position);
            lastPosition = position;

            // A hit on screen-space UI ends the search: only highlighting is possible there, and
            // without permission or an IHighlightingObject the hold stays stop.
            if (uiRaycastResult is not null)
            {
                if (CanHighlighting)
                {
                    highlighting = uiRaycastResult.Value.gameObject.GetComponent<IHighlightingObject>();
                    if (highlighting is not null)
                    {
                        hold = Hold.waitForHighlighting;
                    }
                }

                return;
            }

            // Inside the dollhouse nothing is highlighted; a touch only prepares rotation.
            if (dollModule is not null && dollModule.IsInDollhouse)
            {
                if (CanRotation)
                {
                    hold = Hold.waitForRotation;
                }

                return;
            }
            else
            {
                if (overlayRaycastResult is not null)
                {
                    // The overlay object wins only if the world raycast missed or hit farther
                    // away; GetComponent may return null, and ResolveHold handles that.
                    if (worldRaycastResult is null 
                        || overlayRaycastResult.Value.distance < worldRaycastResult.Value.distance)
                    {
                        highlighting = overlayRaycastResult.Value.gameObject.GetComponent<IHighlightingObject>();
                        ResolveHold();
                        return;
                    }
                }

                if (worldRaycastResult is not null)
                {
                    highlighting = worldRaycastResult.Value.collider.gameObject.GetComponent<IHighlightingObject>();
                    ResolveHold();
                    return;
                }
            }

            // No hit at all: ResolveHold sees a null highlighting and falls back to rotation if it
            // is allowed.
            ResolveHold();
        }

        private void ActionPerformedHold(InputAction.CallbackContext context)
        {
            UpdateHighlighting();
        }

        /// <summary>
        /// Confirms or drops the highlight by raycasting the current touch point again and
        /// comparing the hit's IHighlightingObject with highlighting.
        /// </summary>
        private void UpdateHighlighting()
        {
            // Switches to the highlighting step once, dispatching the object to the presenter;
            // repeated calls while already highlighting do nothing.
            void SetHighlighting()
            {
                if (hold == Hold.highlighting)
                {
                    return;
                }

                hold = Hold.highlighting;
                // Only a MonoBehaviour carries a game object; any other implementation is
                // dispatched as null.
                var gObj = highlighting is MonoBehaviour m ? m.gameObject : null;
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(gObj));
            }

            void StopHighlighting()
            {
                highlighting = null;
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(null));
                // From the wait steps the hold falls back to stop or waitForRotation; an active
                // highlighting step is left as is, and with highlighting now null later calls
                // return at the check below.
                switch (hold)
                {
                    case Hold.waitForHighlighting:
                        hold = Hold.stop;
                        break;

                    case Hold.waitForRotationOrHighlighting:
                        hold = Hold.waitForRotation;
                        break;
                }
            }

            // A stopped tour or the nothing permission ends the hold entirely.
            if (tourObject is null || permission == Permission.nothing)
            {
                CanceledHold();
                return;
            }

            if (!CanHighlighting)
            {
                StopHighlighting();
            }

            // Only the highlighting steps with a known target go on; once a drag has turned the
            // hold into rotation, this returns at once.
            if (highlighting is null
                || (hold != Hold.waitForHighlighting
                && hold != Hold.waitForRotationOrHighlighting
                && hold != Hold.highlighting))
            {
                return;
            }

            var position = touchPosition.ReadVector2Value();

            var uiRaycastResult = RaycastUtil.RaycastScreenspaceUI(position);
            var overlayRaycastResult = RaycastUtil.RaycastUI(position);
            var worldRaycastResult = RaycastUtil.RaycastWorld(cameraMarker.Camera, position);

            if (uiRaycastResult is not null)
            {
                if (highlighting ==
                    uiRaycastResult.Value.gameObject.GetComponent<IHighlightingObject>())
                {
                    SetHighlighting();
                    return;
                }
                
                StopHighlighting();
                return;
            }

            // Inside the dollhouse a hold never highlights, so any target is dropped.
            if (dollModule is not null && dollModule.IsInDollhouse)
            {
                StopHighlighting();
                return;
            }
            
            if (overlayRaycastResult is not null)
            {
                if (worldRaycastResult is null
                    || overlayRaycastResult.Value.distance < worldRaycastResult.Value.distance)
                {
                    if (highlighting ==
                        overlayRaycastResult.Value.gameObject.GetComponent<IHighlightingObject>())
                    {
                        SetHighlighting();
                        return;
                    }
                    
                    StopHighlighting();
                    return;
                }
            }
            
            if (worldRaycastResult is not null)
            {
                if (highlighting == 
                    worldRaycastResult.Value.collider.gameObject.GetComponent<IHighlightingObject>())
                {
                    SetHighlighting();
                    return;
                }
                
                StopHighlighting();
                return;
            }

            // Nothing was hit, so the finger has left the object.
            StopHighlighting();
        }

        private void ActionCanceledHold(InputAction.CallbackContext context)
        {
            CanceledHold();
        }

        /// <summary>
        /// Shared reset used by cancel, multi-touch and permission changes: it clears the state and
        /// tells the presenter to remove the highlight.
        /// </summary>
        private void CanceledHold()
        {
            hold = Hold.stop;
            highlighting = null;
            highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(null));
        }

        void Update()
        {
            if (tourObject is null)
            {
                return;
            }
            
            if (hold == Hold.stop)
            {
                return;
            }

            // A second finger cancels the hold.
            if (Input.touchCount > 1)
            {
                CanceledHold();
                return;
            }

            var position = touchPosition.ReadVector2Value();
            var delta = position - lastPosition;

            if (CanRotation)
            {
                if (hold == Hold.waitForRotation || hold == Hold.waitForRotationOrHighlighting)
                {
                    // Example: with lastPosition (100,100) and the touch at (106,109), the squared
                    // delta is 117, which is over 100, so the hold becomes rotation.
                    if (delta.sqrMagnitude > DragThreshold)
                    {
                        hold = Hold.rotation;
                    }
                }
            }

            if (CanRotation && hold == Hold.rotation)
            {
                if (dollModule is not null && dollModule.IsInDollhouse)
                {
                    // Inside the dollhouse the raw pixel delta is used, either for rotation or for
                    // panning depending on rotateDollhouse.
                    if (rotateDollhouse)
                    {
                        dollModule.RotateSpectator.OnNext(delta);
                    }
                    else
                    {
                        dollModule.Pan.OnNext(delta);
                    }
                }
                else
                {
                    if (permission != Permission.rotationDollhouseOnly)
                    {
                        if (AllowVerticalRotation)
                        {
                            regularModule.RotateSpectator.OnNext(RotationFactor() * delta);
                        }
                        else
                        {
                            regularModule.RotateSpectator.OnNext(new Vector2(RotationFactor() * delta.x, 0));
                        }
                        
                    }
                }

                // Moving lastPosition makes the next frame's delta the movement since this frame.
                lastPosition = position;
            }

            // Keeps checking each frame that the finger is still on the highlighted object.
            if (hold == Hold.highlighting)
            {
                UpdateHighlighting();
            }
        }

        /// <summary>
        /// Scales pixels by field of view per screen height: 60 degrees on a 1080-pixel screen
        /// gives about 0.56, so a 100-pixel drag becomes about 56.
        /// </summary>
        private float RotationFactor()
        {
            return 10 * cameraMarker.Camera.fieldOfView / Screen.height;
        }

        /// <summary>
        /// Steps of a hold: stop is idle, the wait steps await either a drag or a confirming
        /// performed callback, and highlighting and rotation are the active steps.
        /// </summary>
        public enum Hold
        {
            stop,
            waitForRotation,
            waitForHighlighting,

            /// <summary>
            /// В зависимости от того, куда смахнут, рокируется на waitForRotation или на waitForHighlighting
            /// </summary>
            waitForRotationOrHighlighting,
            highlighting,
            rotation
        }

        /// <summary>
        /// Picks the first step from the target found and the permission. Example: an object under
        /// the finger with rotationAndHighlighting gives waitForRotationOrHighlighting, while the
        /// same touch with rotationOnly drops the target and gives waitForRotation.
        /// </summary>
        private void ResolveHold()
        {
            if (highlighting != null && permission == Permission.rotationAndHighlighting)
            {
                hold = Hold.waitForRotationOrHighlighting;
                return;
            }

            if (highlighting != null && permission == Permission.highlightingOnly)
            {
                hold = Hold.waitForHighlighting;
                return;
            }

            if (CanRotation)
            {
                highlighting = null;
                hold = Hold.waitForRotation;
                return;
            }

            highlighting = null;
            hold = Hold.stop;
        }
    }
}
