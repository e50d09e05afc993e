/*
 * Turns Open and Login intents into AuthState values and answers a sign-in from the interactor's
 * credentials stream. Login marks the state in progress before calling the interactor, and any
 * answer clears that flag, so each sign-in takes only its first answer.
 */
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.Auth
{
    /// <summary>
    /// Only the credentials that arrive while a sign-in runs answer it.
    /// </summary>
    public class AuthPresenter : Presenter<AuthState, AuthIntent, IAuthInteractor>
    {
        public AuthPresenter(IAuthInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new AuthState(false, null, false));
            intents.Where(intent => intent is AuthIntent.Open)
                .Subscribe(intent => SetState(new AuthState(false, null, false)));
            intents.Where(intent => intent is AuthIntent.Login)
                .Select(intent => (AuthIntent.Login)intent)
                .Subscribe(Login);
            interactor.ObserveCredentials.Subscribe(credentials =>
            {
                // Credentials that arrive while idle, such as a second emission after an answer,
                // leave the state unchanged.
                if (!State.Value.InProgress)
                {
                    return;
                }
                // A right value means signed in with no error; a left value keeps the window open
                // and shows a message.
                var signedIn = credentials.TryGetRight(out _);
                credentials.TryGetLeft(out var problem);
                // The server's own words when it refused; the generic text for any other failure.
                SetState(new AuthState(false, signedIn ? null : (problem as MessageException)?.Message ?? R.AuthRefused.Localized(), signedIn));
            });
        }

        private void Login(AuthIntent.Login intent)
        {
            SetState(new AuthState(true, null, false));
            interactor.Login(intent.UserLogin, intent.Password, intent.Remember);
        }
    }
}
