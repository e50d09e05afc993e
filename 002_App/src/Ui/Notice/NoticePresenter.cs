/*
 * Holds the notice state. Bind starts from an empty state, forwards each NoticeText intent's text
 * to the interactor, and turns every text the interactor emits into a new state. Texts sent by the
 * view and VR notices raised by the interactor thus reach the view by the same path.
 */
using Domain.UseCases.ActionCases;
using UniRx;
using UiKit.Base;
using Zenject;

namespace App.Ui.Notice
{
    public class NoticePresenter: Presenter<NoticeState, NoticeIntent, INoticeInteractor>
    {
        public NoticePresenter(INoticeInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(NoticeState.CreateEmptyState());
            intents.Where(intent => intent is NoticeIntent.NoticeText)
                .Select(intent => (NoticeIntent.NoticeText)intent)
                .Subscribe(ChangeTextIntent);

            interactor.TextAsObservable().Subscribe(ChangeState);
        }

        private void ChangeState(string text)
        {
            SetState(NoticeState.ChangeText(text));
        }
        
        private void ChangeTextIntent(NoticeIntent.NoticeText intent)
        {
            interactor.ChangeText(intent.Text); 
        }
    }
}
