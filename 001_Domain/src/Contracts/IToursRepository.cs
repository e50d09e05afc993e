using System;
using System.Collections.Generic;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// The tours known to the app with their persistence status, kept on disk. Every Get replays
    /// the current value, then the changes.
    /// </summary>
    public interface IToursRepository
    {
        /// <summary>
        /// Left (KeyNotFoundException) for a tour not known.
        /// </summary>
        IObservable<Either<Exception, TourBadge>> GetTour(int tourId);

        /// <summary>
        /// Stores the badge as given (its status included) and emits the change.
        /// </summary>
        void SetTour(TourBadge tour);

        IObservable<Either<Exception, IEnumerable<TourBadge>>> GetAllTours();

        /// <summary>
        /// The tours of these estates, as last listed by the server.
        /// </summary>
        IObservable<Either<Exception, TourBadge[]>> GetTours(int[] estateIds);

        /// <summary>
        /// Merges the server's list of an estate's tours: the kept status stays; an Offline tour
        /// updated on the server becomes Deprecated; tours gone from the list (and from every other
        /// estate) become unavailable.
        /// </summary>
        void SetToursOfEstate(int estateId, TourBadge[] tours);

        /// <summary>
        /// The known tours' badges on subscribing, then each change; Left when a tour becomes
        /// unavailable to the user.
        /// </summary>
        IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveChanges();
    }
}
