/*
 * Starts hidden and then mirrors the interactor's interruption flag. A value equal to the current
 * State.Value is dropped, so views get only real changes.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Loading
{
    public class LoadingPresenter : Presenter<LoadingState, LoadingIntent, ILoadingInteractor>
    {
        public LoadingPresenter(ILoadingInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new LoadingState(false));
            interactor.InterruptionObservable().Subscribe(show =>
            {
                if (show != State.Value.Show)
                {
                    SetState(new LoadingState(show));
                }
            });
        }
    }
}
