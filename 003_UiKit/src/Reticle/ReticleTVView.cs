using System;
using UiKit.Base;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Reticle
{
    /// <summary>
    /// Draws the pointer reticle on the screen or in the scene from the presenter state, scaled by
    /// its distance to the camera.
    /// </summary>
    public class ReticleTVView : BaseView
    {
        [SerializeField] private RectTransform screenReticle;
        [SerializeField] private Transform worldReticle;
        /// <summary>
        /// One object per ReticleType, by the type's number; the current type's one is shown.
        /// </summary>
        [SerializeField] private GameObject[] typeImages;

        [Inject] private ReticleTVPresenter reticlePresenter;
        [Inject] private CameraMarker cameraMarker;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(reticlePresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<ReticleTVState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(ReticleTVState state)
        {
            var screen = state?.Position as ReticleTVState.ScreenPosition;
            var world = state?.Position as ReticleTVState.WorldPosition;

            // Over screen-space UI that wants the mouse cursor, no reticle is drawn.
            screenReticle.gameObject.SetActive(screen != null && !state.Info.ShowMouse);
            worldReticle.gameObject.SetActive(world != null);

            if (screen != null)
            {
                screenReticle.position = screen.Position;
            }

            if (world != null)
            {
                worldReticle.position = world.Point;
                worldReticle.rotation = world.Rotation;
                var distance = Vector3.Distance(cameraMarker.Camera.transform.position, world.Point);
                worldReticle.localScale = state.Info.Scale(distance) * Vector3.one;
            }

            for (var i = 0; i < typeImages.Length; i++)
            {
                typeImages[i].SetActive(state != null && (int)state.Type == i);
            }
        }
    }
}
