/*
 * Show routes the presenter's state into Render through Subscribe, held in a CompositeDisposable
 * that Hide clears. Render turns the indicator on only for a non-null state with Show set.
 */
using System;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Loading
{
    /// <summary>
    /// Shows the loading indicator while the tour is busy.
    /// </summary>
    public class LoadingView : BaseView
    {
        [SerializeField] private GameObject indicator;

        [Inject] private LoadingPresenter loadingPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(loadingPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<LoadingState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(LoadingState state)
        {
            indicator.SetActive(state != null && state.Show);
        }
    }
}
