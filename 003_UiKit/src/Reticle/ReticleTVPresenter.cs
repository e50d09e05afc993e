/*
 * Keeps the reticle state. Intents from the view go to the interactor, and only the interactor's
 * streams change the state, so calls made directly on the interactor show up as well.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Reticle
{
    public class ReticleTVPresenter : Presenter<ReticleTVState, ReticleTVIntent, IReticleTVInteractor>
    {
        public ReticleTVPresenter(IReticleTVInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            // Set before the subscriptions, since each transition reads State.Value as the
            // previous state.
            SetState(ReticleTVState.CreateEmptyState());

            interactor.PositionAsObservable().Subscribe(position => SetState(ReticleTVState.ChangePosition(position.Item1, position.Item2, State.Value)));
            interactor.TypeAsObservable().Subscribe(type => SetState(ReticleTVState.ChangeType(type, State.Value)));
            interactor.DisableAsObservable().Subscribe(_ => SetState(ReticleTVState.Disable(State.Value)));

            // The intent already holds the position built by its constructor; it is passed on with
            // its info unchanged.
            intents.Where(intent => intent is ReticleTVIntent.ChangePosition)
                .Select(intent => (ReticleTVIntent.ChangePosition)intent)
                .Subscribe(intent => interactor.ChangePosition(intent.Position, intent.Info));
            intents.Where(intent => intent is ReticleTVIntent.ChangeType)
                .Select(intent => (ReticleTVIntent.ChangeType)intent)
                .Subscribe(intent => interactor.ChangeType(intent.Type));
            intents.Where(intent => intent is ReticleTVIntent.DisableReticle)
                .Subscribe(intent => interactor.Disable());
        }
    }
}
