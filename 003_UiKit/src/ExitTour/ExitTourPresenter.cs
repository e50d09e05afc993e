using UiKit.Base;
using UniRx;

namespace UiKit.ExitTour
{
    /// <summary>
    /// A release leaves the tour only when it follows a press, so a stray release does nothing.
    /// </summary>
    public class ExitTourPresenter : Presenter<ExitTourState, ExitTourIntent, IExitTourInteractor>
    {
        public ExitTourPresenter(IExitTourInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new ExitTourState(false));

            intents.Where(intent => intent is ExitTourIntent.ExitButtonDown)
                .Subscribe(intent => SetState(new ExitTourState(true)));

            intents.Where(intent => intent is ExitTourIntent.ExitButtonUp)
                .Subscribe(intent => ExitButtonUp());
        }

        private void ExitButtonUp()
        {
            if (!State.Value.Pressed)
            {
                return;
            }
            SetState(new ExitTourState(false));
            interactor.Exit();
        }
    }
}
