/*
 * Caches the latest value of each source in fields and rebuilds the whole FolderState from them on
 * every change. Bind subscribes to both estate lists, the tab flag and tour badge changes, and
 * routes the three intents. Opening an estate subscribes to that estate's tour ids; closing it or
 * switching tab drops that subscription. UpdateState shows the opened estate's tours when estateId
 * is set, otherwise the estates of the shown tab. Tour clicks become interactor commands through
 * ApplyTourClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Entities;
using Domain.UseCases.EstateCases;
using Domain.UseCases.TourCases;
using UiKit.Base;
using UiKit.BadgesComponents;
using UniRx;

namespace UiKit.Folder
{
    /// <summary>
    /// Keeps the latest estates of both tabs and the latest badge of every tour, and builds the
    /// folder state from the shown tab or the opened estate.
    /// </summary>
    public class FolderPresenter : Presenter<FolderState, FolderIntent, IFolderInteractor>
    {
        /// <summary>
        /// Keyed by tour id and holding badges of all reported tours, not only the opened estate's;
        /// a new badge replaces the old one for its id.
        /// </summary>
        private readonly Dictionary<int, TourBadge> tours = new Dictionary<int, TourBadge>();
        /// <summary>
        /// Null until the first emission; UpdateState's ?.Match then leaves both the estates and
        /// the problem null.
        /// </summary>
        private Either<GetUserEstatesProblem, Estate[]> userEstates;
        private Either<GetPortfolioEstatesProblem, Estate[]> portfolioEstates;
        private bool showPortfolio;
        /// <summary>
        /// Null means the estate list is shown; a value means that estate's tours are shown.
        /// </summary>
        private int? estateId;
        private string estateTitle;
        /// <summary>
        /// Null while the opened estate's ids are still loading, so no tours are shown yet.
        /// </summary>
        private int[] tourIds;
        private bool toursProblem;
        /// <summary>
        /// Disposed before a new estate opens and on close, so a late emission for an old estate
        /// cannot overwrite tourIds.
        /// </summary>
        private IDisposable toursOfEstate;

        public FolderPresenter(IFolderInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            // Each emission replaces the cached list and rebuilds the state, even while an estate
            // is open, when the list is not shown.
            interactor.GetUserEstatesAsObservable().Subscribe(estates => { userEstates = estates; UpdateState(); });
            interactor.GetPortfolioEstatesAsObservable().Subscribe(estates => { portfolioEstates = estates; UpdateState(); });
            // A tab change also closes any opened estate, through ChangeTab.
            interactor.ObserveShowPortfolioEstates().Subscribe(ChangeTab);
            interactor.ObserveAvailableToursChanges().Subscribe(ChangeTour);

            intents.Where(intent => intent is FolderIntent.OpenEstate)
                .Select(intent => (FolderIntent.OpenEstate)intent)
                .Subscribe(OpenEstate);
            intents.Where(intent => intent is FolderIntent.Back)
                .Subscribe(intent => CloseEstate());
            intents.Where(intent => intent is FolderIntent.TourClick)
                .Select(intent => ((FolderIntent.TourClick)intent).Click)
                .Subscribe(click => ApplyTourClick(interactor, click));

            // Downloads that were running when the app last stopped go on from the start.
            interactor.RestoreDownloadingTours();
            // Pushes a first state at once; with nothing loaded yet it has no estates and no
            // problem.
            UpdateState();
        }

        /// <summary>
        /// Resume orders the download again: the download keeps the files already stored.
        /// </summary>
        internal static void ApplyTourClick(IFolderInteractor interactor, BadgeViewTypeClick click)
        {
            // Click kinds not listed here, such as an estate click or a launch, do nothing; the
            // view handles those itself.
            switch (click)
            {
                case BadgeViewTypeClick.DownloadTour _:
                case BadgeViewTypeClick.ResumeTour _:
                    interactor.DownloadTour(click.Id);
                    break;
                case BadgeViewTypeClick.DeleteTour _:
                    interactor.DeleteTour(click.Id);
                    break;
                case BadgeViewTypeClick.CancelAndDeleteTour _:
                    interactor.CancelAndDeleteTour(click.Id);
                    break;
                case BadgeViewTypeClick.PauseTour _:
                    interactor.PauseTour(click.Id);
                    break;
                case BadgeViewTypeClick.UpdateTour _:
                    interactor.UpdateTour(click.Id);
                    break;
            }
        }

        private void ChangeTab(bool portfolio)
        {
            showPortfolio = portfolio;
            CloseEstate();
        }

        private void ChangeTour(Either<TourIsUnavailableForUser, TourBadge> change)
        {
            // An unavailable tour is dropped from the cache; the state is rebuilt only with an
            // estate open, as the estate list shows no tour badges.
            change.Match(unavailable => tours.Remove(unavailable.TourId), badge => tours[badge.Id] = badge);
            if (estateId.HasValue)
            {
                UpdateState();
            }
        }

        private void OpenEstate(FolderIntent.OpenEstate intent)
        {
            toursOfEstate?.Dispose();
            estateId = intent.EstateId;
            estateTitle = intent.Title;
            // Resets the previous estate's ids and problem, so they do not show under the new
            // title.
            tourIds = null;
            toursProblem = false;
            // The first state has the new title and no tours, so the opened estate shows while its
            // ids load.
            UpdateState();
            toursOfEstate = interactor.GetToursOfEstateAsObservable(intent.EstateId).Subscribe(ids =>
            {
                // A failure keeps the last ids, but the problem takes precedence in UpdateState; a
                // later success clears it.
                ids.Match(problem => toursProblem = true, found => { tourIds = found; toursProblem = false; });
                UpdateState();
            });
        }

        private void CloseEstate()
        {
            toursOfEstate?.Dispose();
            toursOfEstate = null;
            // The title and ids stay stored but are ignored once estateId is null, and OpenEstate
            // resets them.
            estateId = null;
            UpdateState();
        }

        /// <summary>
        /// Example: estate 5 open, tourIds [1, 2, 3], badges cached for 1 and 3; the tours shown
        /// are the badges of 1 and 3 in id order, and 2 appears once its badge arrives.
        /// </summary>
        private void UpdateState()
        {
            string problem = null;
            Estate[] estates = null;
            TourBadge[] shown = null;
            if (estateId.HasValue)
            {
                if (toursProblem)
                    problem = R.ToursNotLoaded.Localized();
                else if (tourIds != null)
                    shown = tourIds.Where(tours.ContainsKey).Select(id => tours[id]).ToArray();
            }
            else if (showPortfolio)
                portfolioEstates?.Match(p => problem = R.EstatesNotLoaded.Localized(), found => estates = found);
            else
                userEstates?.Match(p => problem = R.EstatesNotLoaded.Localized(), found => estates = found);

            SetState(new FolderState(showPortfolio, estates, estateId, estateTitle, shown, problem));
        }
    }
}
