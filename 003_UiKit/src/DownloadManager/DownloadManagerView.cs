/*
 * Lists the tours that DownloadManagerPresenter keeps as badges, rebuilding them from each state
 * it publishes. Show subscribes to that state and to the badges' clicks, and Hide drops both, so
 * the window subscribes afresh each time it is shown. A launch click is handled here: the window
 * closes and the navigator starts the tour. Every other click goes to the presenter as a TourClick
 * intent.
 */
using System.Linq;
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UiKit.BadgesComponents;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.DownloadManager
{
    /// <summary>
    /// The tours being downloaded or stored as tour badges with their progress and menu; back
    /// returns to the settings window.
    /// </summary>
    public class DownloadManagerView : BaseView
    {
        [SerializeField] private GeneralBadgesController badgesController;
        [SerializeField] private BadgesCreator tourCreator;
        [SerializeField] private TextMeshProUGUI empty;

        [Inject] private DownloadManagerPresenter downloadManagerPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            // State is a ReactiveProperty, so Render also runs at once with the current list.
            downloadManagerPresenter.State.Subscribe(Render).AddTo(disposable);
            badgesController.ClickAsObservable().Subscribe(Click).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
            lobbyNavigator.HideWindowOrPanel<DownloadManagerView>();
        }

        public void ClickBack()
        {
            lobbyNavigator.SwitchWindowsDownloadManagerToSettings();
        }

        private void Click(BadgeViewTypeClick click)
        {
            if (click is BadgeViewTypeClick.LaunchTour launch)
            {
                lobbyNavigator.HideWindowOrPanel<DownloadManagerView>();
                lobbyNavigator.LaunchTour(launch.TourBadge);
                return;
            }
            // Cancel, pause, resume, delete, download and update clicks go to the presenter.
            downloadManagerPresenter.Dispatch(new DownloadManagerIntent.TourClick(click));
        }

        private void Render(DownloadManagerState state)
        {
            // An empty list shows the localized no-tours text, and any tour in the list clears it.
            empty.text = state.Tours.Length == 0 ? R.NoStoredTours.Localized() : string.Empty;
            badgesController.Refresh(state.Tours.Select(tour => (IBindPayload)new TourBadgeBindPayload(tourCreator, tour)).ToArray());
        }
    }
}
