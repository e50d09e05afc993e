/*
 * Shows the localized count of stored tours, and shows the open button only when that count is
 * above zero. It follows the presenter's state from Show until Hide clears the subscription.
 */
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.OpenDownloadManager
{
    /// <summary>
    /// The count of tours downloaded or on the way, and the button to the download manager,
    /// shown when there are any.
    /// </summary>
    public class OpenDownloadManagerView : BaseView
    {
        [SerializeField] private TextMeshProUGUI count;
        [SerializeField] private GameObject openButton;

        [Inject] private OpenDownloadManagerPresenter openDownloadManagerPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            openDownloadManagerPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickOpen()
        {
            // The button's active flag serves as a guard, so a call while the count is zero does
            // not switch the lobby to the download manager.
            if (openButton.activeSelf)
            {
                lobbyNavigator.SwitchWindowsSettingsToDownloadManager();
            }
        }

        private void Render(OpenDownloadManagerState state)
        {
            count.text = R.StoredTours.Localized(state.Count);
            openButton.SetActive(state.Count > 0);
        }
    }
}
