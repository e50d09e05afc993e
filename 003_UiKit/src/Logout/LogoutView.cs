/*
 * Show subscribes Render to the presenter's state until Hide clears it. Render shows the localized
 * signed-in line and the sign-out button only when a name is present.
 */
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Logout
{
    /// <summary>
    /// Who is signed in, and signing out, after which the settings window gives way to sign-in.
    /// </summary>
    public class LogoutView : BaseView
    {
        [SerializeField] private TextMeshProUGUI userName;
        [SerializeField] private GameObject logoutButton;

        [Inject] private LogoutPresenter logoutPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            logoutPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickLogout()
        {
            logoutPresenter.Dispatch(new LogoutIntent.Logout());
            // Switches to sign-in at once, without waiting for the credentials state to change.
            lobbyNavigator.SwitchWindowsSettingsToAuth();
        }

        private void Render(LogoutState state)
        {
            var signedIn = state != null && state.Name != null;
            userName.text = signedIn ? R.SignedInAs.Localized(state.Name) : string.Empty;
            logoutButton.SetActive(signedIn);
        }
    }
}
