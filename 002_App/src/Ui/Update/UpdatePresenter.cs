/*
 * Shows the update offer: a check sets state to a problem, an update, or nothing. An Update intent
 * opens the link, and a Skip intent clears the state.
 */
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace App.Ui.Update
{
    public class UpdatePresenter : Presenter<UpdateState, UpdateIntent, IUpdateInteractor>
    {
        public UpdatePresenter(IUpdateInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new UpdateState());
            // Each check intent starts a new check and subscription, and its result replaces the
            // state when it arrives.
            intents.Where(intent => intent is UpdateIntent.CheckForUpdate)
                .Subscribe(intent => interactor.CheckForUpdate().Subscribe(result => result.Match(
                    problem => SetState(new UpdateState(problem)),
                    info => SetState(info.HasValue ? new UpdateState(info.Value, Localization.LangCode) : new UpdateState()))));
            intents.Where(intent => intent is UpdateIntent.Update)
                .Subscribe(intent => interactor.OpenLink(((UpdateIntent.Update)intent).Url));
            // Only the state is cleared; the next check can show the update again.
            intents.Where(intent => intent is UpdateIntent.Skip)
                .Subscribe(intent => SetState(new UpdateState()));
        }
    }
}
