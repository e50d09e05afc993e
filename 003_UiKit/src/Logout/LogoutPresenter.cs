/*
 * Starts with nobody signed in, then takes the name from each credentials value; a Left, an
 * exception, also reads as nobody. The Logout intent calls the interactor.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Logout
{
    public class LogoutPresenter : Presenter<LogoutState, LogoutIntent, ILogoutInteractor>
    {
        public LogoutPresenter(ILogoutInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new LogoutState(null));
            interactor.ObserveCredentials.Subscribe(credentials =>
                SetState(new LogoutState(credentials.TryGetRight(out var signedIn) ? signedIn.Name : null)));
            intents.Where(intent => intent is LogoutIntent.Logout)
                .Subscribe(intent => interactor.Logout());
        }
    }
}
