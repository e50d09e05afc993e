using System;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.ExitTour
{
    /// <summary>
    /// The exit button of the tour player; pressing and releasing it goes back to the lobby.
    /// </summary>
    public class ExitTourView : BaseView
    {
        [SerializeField] private GameObject pressed;

        [Inject] private ExitTourPresenter exitTourPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(exitTourPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        /// <summary>
        /// A click is a press and a release.
        /// </summary>
        public override void ClickClose()
        {
            ExitButtonDown();
            ExitButtonUp();
        }

        public void ExitButtonDown()
        {
            exitTourPresenter.Dispatch(new ExitTourIntent.ExitButtonDown());
        }

        public void ExitButtonUp()
        {
            exitTourPresenter.Dispatch(new ExitTourIntent.ExitButtonUp());
        }

        protected void Subscribe(IObservable<ExitTourState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(ExitTourState state)
        {
            pressed.SetActive(state != null && state.Pressed);
        }
    }
}
