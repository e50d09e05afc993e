/*
 * Turns the block overlay on or off from the presenter's state while shown; Hide stops listening
 * and leaves the overlay as it was.
 */
using System;
using UiKit.Base;
using UnityEngine;
using UniRx;
using Zenject;

namespace UiKit.Block
{
    public class BlockView : BaseView
    {
        [SerializeField]
        private GameObject block;
        
        [Inject]
        private BlockPresenter blockPresenter;

        #region Events

        private CompositeDisposable disposablePresenter = new CompositeDisposable();

        #endregion

        public override void Hide()
        {
            Unsubscribe();
        }

        public override void Show()
        {
            // Subscribing to the reactive property renders its current value at once, so the
            // overlay matches the state as soon as Show runs.
            Subscribe(blockPresenter.State);
        }

        public override void ClickClose() { }

        #region Subscription

        protected void Subscribe(IObservable<BlockState> obs)
        {
            obs.Subscribe(Render).AddTo(disposablePresenter);
        }

        protected void Unsubscribe()
        {
            disposablePresenter.Clear();
        }

        #endregion

        #region Render

        private void Render(BlockState state)
        {
            // A null state also hides the overlay.
            block.SetActive(state != null && state.Show);
        }

        #endregion
    }
}
