using System;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.WorldHighlighting
{
    /// <summary>
    /// Puts a marker on the hit point of the world pointer, facing out of the surface.
    /// </summary>
    public class WorldHighlightingView : BaseView
    {
        [SerializeField] private Transform marker;

        [Inject] private WorldHighlightingPresenter worldHighlightingPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(worldHighlightingPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<WorldHighlightingState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(WorldHighlightingState state)
        {
            var highlighting = state?.Highlighting;
            var shown = highlighting != null && highlighting.GameObject != null;
            marker.gameObject.SetActive(shown);
            if (shown)
            {
                marker.position = highlighting.Position;
                marker.rotation = Quaternion.LookRotation(-highlighting.Normal);
            }
        }
    }
}
