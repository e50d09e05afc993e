/*
 * Show subscribes Render to the presenter's state and Click to the badge controller's clicks,
 * keeping both in one CompositeDisposable that Hide clears, so nothing renders or reacts while
 * hidden. Render rebuilds every badge payload from the state each time. Click splits the badge
 * clicks between the presenter and the lobby navigator.
 */
using System;
using System.Linq;
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UiKit.BadgesComponents;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Folder
{
    /// <summary>
    /// The estates as estate badges, or an opened estate's tours as tour badges, six to a page.
    /// An estate badge's click opens it, a tour badge's launch goes through the lobby navigator,
    /// its other clicks go to the presenter.
    /// </summary>
    public class FolderView : BaseView
    {
        [SerializeField] private GeneralBadgesController badgesController;
        [SerializeField] private BadgesCreator estateCreator;
        [SerializeField] private BadgesCreator tourCreator;
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI problem;
        [SerializeField] private GameObject backButton;

        [Inject] private FolderPresenter folderPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            folderPresenter.State.Subscribe(Render).AddTo(disposable);
            badgesController.ClickAsObservable().Subscribe(Click).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        /// <summary>
        /// Closing acts as Back: it closes an opened estate, and on the estate list it only
        /// rebuilds the same state.
        /// </summary>
        public override void ClickClose()
        {
            ClickBack();
        }

        public void ClickBack()
        {
            folderPresenter.Dispatch(new FolderIntent.Back());
        }

        private void Click(BadgeViewTypeClick click)
        {
            // An estate click carries its id and title into the intent; a launch passes the whole
            // badge to the navigator; any other kind goes to the presenter as a TourClick.
            switch (click)
            {
                case BadgeViewTypeClick.EstateClick estate:
                    folderPresenter.Dispatch(new FolderIntent.OpenEstate(estate.Id, estate.Title));
                    break;
                case BadgeViewTypeClick.LaunchTour launch:
                    lobbyNavigator.LaunchTour(launch.TourBadge);
                    break;
                default:
                    folderPresenter.Dispatch(new FolderIntent.TourClick(click));
                    break;
            }
        }

        private void Render(FolderState state)
        {
            if (state == null)
            {
                return;
            }
            var inEstate = state.EstateId.HasValue;
            backButton.SetActive(inEstate);
            // Inside an estate the title is the estate's own; otherwise it is the localized name
            // of the shown tab.
            title.text = inEstate ? state.EstateTitle : (state.ShowPortfolio ? R.Portfolio : R.MyEstates).Localized();
            problem.text = state.Problem ?? string.Empty;
            // A null list renders as no badges, and Refresh gets a new array on every render.
            var payloads = inEstate
                ? (state.Tours ?? Array.Empty<TourBadge>()).Select(tour => (IBindPayload)new TourBadgeBindPayload(tourCreator, tour))
                : (state.Estates ?? Array.Empty<Estate>()).Select(estate => (IBindPayload)new EstateBadgeBindPayload(estateCreator, estate.Title, null, estate));
            badgesController.Refresh(payloads.ToArray());
        }
    }
}
