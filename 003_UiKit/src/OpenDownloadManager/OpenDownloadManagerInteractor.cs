/*
 * Passes tour badge changes through unchanged to the download manager button; each item is either
 * a tour that became unavailable to the user or a tour's current badge.
 */
using System;
using Domain.Entities;
using Domain.UseCases.TourCases;

namespace UiKit.OpenDownloadManager
{
    public class OpenDownloadManagerInteractor : IOpenDownloadManagerInteractor
    {
        private readonly GetTourBadgeChanges getTourBadgeChanges;

        public OpenDownloadManagerInteractor(GetTourBadgeChanges getTourBadgeChanges)
        {
            this.getTourBadgeChanges = getTourBadgeChanges;
        }

        public IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveAvailableToursChanges() => getTourBadgeChanges.Observe();
    }
}
