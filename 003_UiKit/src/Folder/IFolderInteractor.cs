/*
 * Contract for the estate folder screen. User and portfolio estate lists arrive as observable
 * streams of Either values, each holding a problem type or an Estate array, and matching Refresh
 * methods sit beside them. Tours are listed for an estate id, and each download, pause, update or
 * delete is addressed by its tour id.
 */
using System;
using Domain.Entities;
using Domain.UseCases.EstateCases;
using Domain.UseCases.TourCases;
using UiKit.Base;

namespace UiKit.Folder
{
    public interface IFolderInteractor : IInteractor
    {
        IObservable<Either<GetUserEstatesProblem, Estate[]>>
            GetUserEstatesAsObservable();

        IObservable<Either<GetPortfolioEstatesProblem, Estate[]>>
            GetPortfolioEstatesAsObservable();

        void RefreshUserEstates();
        void RefreshPortfolioEstates();

        void Logout();

        IObservable<bool> ObserveShowPortfolioEstates();

        IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveAvailableToursChanges();

        /// <summary>
        /// Emits the tour ids of the given estate as an int array, or a GetToursOfEstateProblems
        /// value.
        /// </summary>
        IObservable<Either<GetToursOfEstateProblems, int[]>>
            GetToursOfEstateAsObservable(int estateId);

        void DownloadTour(int tourId);

        void DeleteTour(int tourId);

        void CancelAndDeleteTour(int tourId);

        void PauseTour(int tourId);
        
        void UpdateTour(int tourId);
        void RestoreDownloadingTours();
    }
}
