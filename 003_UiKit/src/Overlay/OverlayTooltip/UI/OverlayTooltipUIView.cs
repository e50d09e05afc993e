/*
 * Displays the screen-space tooltip while subscribed to the presenter's state between Show and
 * Hide. Render fades the panel in or out only when visibility changes and sets the text. It also
 * puts the panel on whichever side of the mouse faces the screen centre. While visible, Update
 * keeps the panel at the mouse position every frame.
 */
using System;
using UiKit.AnimationView;
using UiKit.Base;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    public class OverlayTooltipUIView : BaseView
    {
        [SerializeField] private HasCanvasGroup parentUI;
        [SerializeField] private RectTransform alignmentUI;
        [SerializeField] private TMPro.TextMeshProUGUI textUI;
        [SerializeField] private InputActionReference mousePositionReference;
        
        /// <summary>
        /// Holds the state subscription. Clearing it in Hide lets a later Show subscribe again.
        /// </summary>
        private readonly CompositeDisposable disposable = new CompositeDisposable();
		
        /// <summary>
        /// Tracks what the last render showed, so the show and hide animations run only on
        /// transitions.
        /// </summary>
        private bool showUI;

        private AnimationViewController animationViewController = new AnimationViewController(0.1f);

        [Inject] private CameraMarker cameraMarker;
        [Inject] private OverlayTooltipUIPresenter overlayTooltipUIPresenter;

        public override void ClickClose()
        {
        }
		
        public override void Hide()
        {
            // Only stops listening. The panel's visibility and showUI stay as they were.
            Unsubscribe();
        }

        public override void Show()
        {
            Subscribe(overlayTooltipUIPresenter.State);
        }
		
        protected void Subscribe(IObservable<OverlayTooltipUIState> obs)
        {
            obs.Subscribe(Render)
               .AddTo(disposable);
        }
        
        protected void Unsubscribe()
        {
            disposable.Clear();
        }
		
        private void Update()
        {
            if(showUI)
            {
                // Reads the mouse position from the input action and uses it directly as the
                // panel's transform position.
                parentUI.transform.position = mousePositionReference.ReadVector2Value();
            }
        }
        
        private bool IsPointLeft(Vector3 screenPosition)
        {
            // Compares against half the camera's pixel width in integer division. At 1920 pixels
            // wide, x below 960 counts as left.
            return screenPosition.x < cameraMarker.Camera.pixelWidth / 2;
        }
		
        private void SetLeft(RectTransform rect)
        {
            // Pivot at the bottom-right corner with a (-10,10) offset puts the panel up and to the
            // left of the anchor.
            rect.pivot = Vector2.right;
            rect.anchoredPosition = new Vector2(-10, 10);
        }

        private void SetRight(RectTransform rect)
        {
            // Pivot at the bottom-left corner with a (10,10) offset puts the panel up and to the
            // right.
            rect.pivot = Vector2.zero;
            rect.anchoredPosition = new Vector2(10, 10);
        }
		
        private void Render(OverlayTooltipUIState state)
        {
            // A null state and empty text are handled the same way: hide if shown, otherwise do
            // nothing.
            if(state == null || string.IsNullOrEmpty(state.TextUI))
            {
                if(showUI)
                {
                    animationViewController.CreateAnimationView(parentUI,
                                                                false,
                                                                false);
                    showUI = false;
                    
                }
            }
            else
            {
                if(!showUI)
                {
                    animationViewController.CreateAnimationView(parentUI,
                                                                false,
                                                                true);
                    showUI = true;
                }
                // When the mouse is in the left half, the panel goes to its right, so the tooltip
                // grows toward the centre.
                if(IsPointLeft(mousePositionReference.ReadVector2Value()))
                {
                    SetRight(alignmentUI);
                }
                else
                {
                    SetLeft(alignmentUI);
                }
                textUI.text = state.TextUI;
            }
        }
    }
}
