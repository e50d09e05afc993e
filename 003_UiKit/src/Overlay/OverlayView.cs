/*
 * Turns each overlay state from the presenter into scene elements. Every render first destroys the
 * previous elements. When the state is shown, it then instantiates one element per overlay under
 * the container and hands the presenter a map from overlay id to element. Hide ends the
 * subscription before clearing, so no render runs after it.
 */
using System;
using System.Collections.Generic;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Overlay
{
    /// <summary>
    /// Builds the overlay elements of the current point in the scene and removes them when the
    /// point, the overlays or the language change.
    /// </summary>
    public class OverlayView : BaseView
    {
        [SerializeField] private Transform container;
        [SerializeField] private OverlayElement elementPrefab;

        [Inject] private OverlayPresenter overlayPresenter;
        [Inject] private DiContainer diContainer;

        private readonly CompositeDisposable disposable = new CompositeDisposable();
        private readonly List<OverlayElement> elements = new List<OverlayElement>();

        public override void Show()
        {
            Subscribe(overlayPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
            Clear();
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<OverlayState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(OverlayState state)
        {
            Clear();
            var created = new Dictionary<string, IOverlayElement>();
            if (state != null && state.Show)
            {
                foreach (var overlay in state.Overlays)
                {
                    var element = Instantiate(elementPrefab, container);
                    // Objects made with Instantiate get no Zenject injection, so the element's
                    // injected members are filled here, before SetInfo runs.
                    diContainer.Inject(element);
                    // Elements are placed in scene coordinates, whatever the canvas they hang under.
                    element.transform.position = Vector3.zero;
                    element.transform.rotation = Quaternion.identity;
                    element.SetInfo(overlay, state.Lang);
                    elements.Add(element);
                    // If two overlays share an Id, both get elements, but the map keeps only the
                    // later one.
                    created[overlay.Id] = element;
                }
            }
            // Sent on every render, including hidden or null states, whose map is empty, so the
            // presenter also learns when the old elements are gone.
            overlayPresenter.Dispatch(new OverlayIntent.ElementsCreated(created));
        }

        private void Clear()
        {
            foreach (var element in elements)
            {
                // Destroy takes effect only at the end of the frame, so the element is deactivated
                // first to vanish at once.
                element.gameObject.SetActive(false);
                Destroy(element.gameObject);
            }
            elements.Clear();
        }
    }
}
