/*
 * Show routes the presenter's state into Render through Subscribe, which keeps the subscription in
 * a CompositeDisposable that Hide clears.
 */
using System;
using TMPro;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Highlighting
{
    /// <summary>
    /// Shows the name of the highlighted object while there is one.
    /// </summary>
    public class HighlightingView : BaseView
    {
        [SerializeField] private GameObject highlight;
        [SerializeField] private TextMeshProUGUI objectName;

        [Inject] private HighlightingPresenter highlightingPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(highlightingPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<HighlightingState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(HighlightingState state)
        {
            // A null state and a null object both hide the highlight; Unity's != also counts a
            // destroyed object as null, which hides it too.
            var shown = state != null && state.Object != null;
            highlight.SetActive(shown);
            objectName.text = shown ? state.Object.name : null;
        }
    }
}
