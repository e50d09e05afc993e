using System;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// The estates of the signed-in user and of the portfolio, as last got from the server.
    /// "Unsync" setters only change what is kept (no request is made).
    /// </summary>
    public interface IHierarchyRepository
    {
        /// <summary>
        /// Replays the current value (none before the first Set), then every change.
        /// </summary>
        IObservable<Either<ObserveUserEstatesProblem, Estate[]>> ObserveEstatesForUser();

        void SetEstatesForUserUnsync(ObserveUserEstatesProblem problem);

        void SetEstatesForUserUnsync(Estate[] estates);

        /// <summary>
        /// Replays the current value (none before the first Set), then every change.
        /// </summary>
        IObservable<Either<GetPortfolioEstatesProblem, Estate[]>> ObservePortfolioEstates();

        void SetPortfolioEstatesUnsync(Either<GetPortfolioEstatesProblem, Estate[]> estates);
    }
}
