using TMPro;
using UiKit.Auth;
using UiKit.Base;
using UiKit.LaunchById;
using UiKit.Navigator;
using UiKit.SettingsConnected;
using UniRx;
using UnityEngine;
using Zenject;

namespace App.Ui.ButtonsBar
{
    /// <summary>
    /// In the lobby: sign-in (or settings when signed in), launch by id and quit. In the player:
    /// the tour's title, its audio and dollhouse buttons when it has them, and back to the lobby.
    /// finishObject holds the tour's finish options.
    /// </summary>
    public class ButtonsBarView : BaseView
    {
        public GameObject finishObject;

        [SerializeField] private GameObject lobbyButtons;
        [SerializeField] private GameObject signInButton;
        [SerializeField] private GameObject settingsButton;
        [SerializeField] private GameObject playerButtons;
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private GameObject audioButton;
        [SerializeField] private GameObject dollhouseButton;

        [Inject] private ButtonsBarPresenter buttonsBarPresenter;
        // The bar is shown under both screens, and each navigator is the screen shown at the
        // time, so they are resolved when clicked.
        [Inject] private DiContainer container;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            buttonsBarPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickSignIn() => container.Resolve<ILobbyNavigator>().ShowWindow<AuthView>();

        public void ClickSettings() => container.Resolve<ILobbyNavigator>().ShowWindow<SettingsConnectedView>();

        public void ClickLaunchById() => container.Resolve<ILobbyNavigator>().ShowWindow<LaunchByIdView>();

        public void ClickQuit() => container.Resolve<ILobbyNavigator>().ApplicationQuit();

        public void ClickToLobby() => container.Resolve<ITourPlayerNavigator>().ToLobby();

        public void ClickAudio() => buttonsBarPresenter.Dispatch(new ButtonsBarIntent.SwitchAudio());

        public void ClickDollhouse() => buttonsBarPresenter.Dispatch(new ButtonsBarIntent.SwitchDollhouse());

        private void Render(ButtonsBarState state)
        {
            lobbyButtons.SetActive(state.InLobby);
            playerButtons.SetActive(!state.InLobby);
            signInButton.SetActive(!state.SignedIn);
            settingsButton.SetActive(state.SignedIn);
            title.text = state.Title ?? string.Empty;
            audioButton.SetActive(state.HasAudio);
            dollhouseButton.SetActive(state.HasDollhouse);
        }
    }
}
