/*
 * Drives the sign-in window from AuthPresenter's state. Show resets the presenter and subscribes
 * Render, and Hide drops that subscription. ClickLogin sends the typed login, password and
 * remember flag as a Login intent. Render shows progress and the refusal text, and it closes the
 * window once the state says signed in.
 */
using TMPro;
using UiKit.Base;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Auth
{
    /// <summary>
    /// Sign-in window: login, password and remember me; shows the refusal, closes when signed in.
    /// </summary>
    public class AuthView : BaseView
    {
        [SerializeField] private TMP_InputField login;
        [SerializeField] private TMP_InputField password;
        [SerializeField] private GameObject rememberCheck;
        [SerializeField] private TextMeshProUGUI error;
        [SerializeField] private GameObject progress;

        [Inject] private AuthPresenter authPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();
        /// <summary>
        /// Kept across shows; ClickRemember flips it and mirrors it on the check mark.
        /// </summary>
        private bool remember;

        public override void Show()
        {
            authPresenter.Dispatch(new AuthIntent.Open());
            authPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
            lobbyNavigator.HideWindowOrPanel<AuthView>();
        }

        public void ClickLogin()
        {
            authPresenter.Dispatch(new AuthIntent.Login(login.text, password.text, remember));
        }

        public void ClickRemember()
        {
            remember = !remember;
            rememberCheck.SetActive(remember);
        }

        private void Render(AuthState state)
        {
            progress.SetActive(state.InProgress);
            // A null error, as on success or while signing in, blanks the label.
            error.text = state.Error ?? string.Empty;
            if (state.SignedIn)
            {
                // This is the same close as the close button.
                lobbyNavigator.HideWindowOrPanel<AuthView>();
            }
        }
    }
}
