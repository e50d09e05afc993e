/*
 * Combines the region and the busy flag into one state. CombineLatest emits once both sources have
 * a value, which the interactor's subjects give at once, and again on each change of either.
 * Change intents go straight to Execute.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Jurisdiction
{
    public class JurisdictionPresenter : Presenter<JurisdictionState, JurisdictionIntent, IJurisdictionInteractor>
    {
        public JurisdictionPresenter(IJurisdictionInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            interactor.JurisdictionIdAsObservable()
                .CombineLatest(interactor.ChangeJurisdictionInProgress(), (id, inProgress) => new JurisdictionState(id, inProgress))
                .Subscribe(SetState);
            intents.Where(intent => intent is JurisdictionIntent.Change)
                .Select(intent => ((JurisdictionIntent.Change)intent).JurisdictionId)
                .Subscribe(interactor.Execute);
        }
    }
}
