/*
 * Puts the Domain use cases behind IFolderInteractor, so the folder presenter reaches estates,
 * tours and downloads only through this class. The query methods hand back the use cases'
 * observables: both estate lists, the tab flag, tour badge changes and one estate's tour ids. The
 * command methods turn one presenter call into one or two use case calls. The class keeps no state
 * of its own beyond the use cases it is given.
 */
using System;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.CachingCases;
using Domain.UseCases.EstateCases;
using Domain.UseCases.TourCases;
using UiKit.TabEstates;

namespace UiKit.Folder
{
    /// <summary>
    /// The folder's estates, tours and downloads over the Domain use cases; the shown tab comes
    /// from the tab interactor. Downloads use the configured texture resolution.
    /// </summary>
    public class FolderInteractor : IFolderInteractor
    {
        /// <summary>
        /// Each use case is set once in the constructor and kept for the object's life.
        /// </summary>
        private readonly GetUserEstates getUserEstates;
        private readonly GetPortfolioEstates getPortfolioEstates;
        private readonly GetToursOfEstate getToursOfEstate;
        private readonly GetTourBadgeChanges getTourBadgeChanges;
        private readonly ITabEstatesInteractor tabEstatesInteractor;
        private readonly DownloadTour downloadTour;
        private readonly CancelTourDownloading cancelTourDownloading;
        private readonly DeleteTour deleteTour;
        private readonly UpdateTour updateTour;
        private readonly Domain.UseCases.AuthCases.Logout logout;

        public FolderInteractor(GetUserEstates getUserEstates, GetPortfolioEstates getPortfolioEstates,
            GetToursOfEstate getToursOfEstate, GetTourBadgeChanges getTourBadgeChanges,
            ITabEstatesInteractor tabEstatesInteractor, DownloadTour downloadTour,
            CancelTourDownloading cancelTourDownloading, DeleteTour deleteTour, UpdateTour updateTour, Domain.UseCases.AuthCases.Logout logout)
        {
            this.getUserEstates = getUserEstates;
            this.getPortfolioEstates = getPortfolioEstates;
            this.getToursOfEstate = getToursOfEstate;
            this.getTourBadgeChanges = getTourBadgeChanges;
            this.tabEstatesInteractor = tabEstatesInteractor;
            this.downloadTour = downloadTour;
            this.cancelTourDownloading = cancelTourDownloading;
            this.deleteTour = deleteTour;
            this.updateTour = updateTour;
            this.logout = logout;
        }

        public IObservable<Either<GetUserEstatesProblem, Estate[]>> GetUserEstatesAsObservable() => getUserEstates.Observe();

        public IObservable<Either<GetPortfolioEstatesProblem, Estate[]>> GetPortfolioEstatesAsObservable() => getPortfolioEstates.Observe();

        public void RefreshUserEstates() => getUserEstates.Refresh();

        public void RefreshPortfolioEstates() => getPortfolioEstates.Refresh();

        public void Logout() => logout.Execute();

        /// <summary>
        /// The tab flag is owned by the tab interactor, not by the folder; true selects the
        /// portfolio estates.
        /// </summary>
        public IObservable<bool> ObserveShowPortfolioEstates() => tabEstatesInteractor.ObserveShowPortfolioEstates();

        public IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveAvailableToursChanges() => getTourBadgeChanges.Observe();

        /// <summary>
        /// Each call starts a new Execute for that estate; the presenter disposes the previous
        /// subscription when another estate opens or the estate closes.
        /// </summary>
        public IObservable<Either<GetToursOfEstateProblems, int[]>> GetToursOfEstateAsObservable(int estateId) => getToursOfEstate.Execute(estateId);

        /// <summary>
        /// The resolution is read from Cfg on every call, so a changed setting applies to the next
        /// download ordered.
        /// </summary>
        public void DownloadTour(int tourId) => downloadTour.Execute(tourId, Cfg.TargetCubemapFaceResolution.Value<int>());

        public void DeleteTour(int tourId) => deleteTour.Execute(tourId);

        /// <summary>
        /// Stops the running download first and only then deletes the tour; PauseTour makes the
        /// same cancel call without the delete.
        /// </summary>
        public void CancelAndDeleteTour(int tourId)
        {
            cancelTourDownloading.Execute(tourId);
            deleteTour.Execute(tourId);
        }

        /// <summary>
        /// A paused tour is Online with its downloaded bytes kept; downloading it again resumes.
        /// </summary>
        public void PauseTour(int tourId) => cancelTourDownloading.Execute(tourId);

        public void UpdateTour(int tourId) => updateTour.Execute(tourId);

        /// <summary>
        /// The presenter calls this once, in Bind.
        /// </summary>
        public void RestoreDownloadingTours() => downloadTour.RestoreDownloadingTours();
    }
}
