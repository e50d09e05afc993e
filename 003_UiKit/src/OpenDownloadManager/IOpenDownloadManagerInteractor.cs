/*
 * Observes tour availability changes as a TourIsUnavailableForUser problem or a TourBadge.
 */
using System;
using Domain.Entities;
using Domain.UseCases.TourCases;
using UiKit.Base;

namespace UiKit.OpenDownloadManager
{
    public interface IOpenDownloadManagerInteractor : IInteractor
    {
        IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveAvailableToursChanges();
    }
}
