/*
 * Holds the latest user and portfolio estate results in two ReactiveProperty fields that start as
 * null. Observers get the current value on subscribe and every later change.
 */
using System;
using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace App.Gateways.Repositories
{
    /// <summary>
    /// The user's and the portfolio's estates in memory.
    /// </summary>
    public class HierarchyRepository : IHierarchyRepository
    {
        private readonly ReactiveProperty<Either<ObserveUserEstatesProblem, Estate[]>> user =
            new ReactiveProperty<Either<ObserveUserEstatesProblem, Estate[]>>();

        private readonly ReactiveProperty<Either<GetPortfolioEstatesProblem, Estate[]>> portfolio =
            new ReactiveProperty<Either<GetPortfolioEstatesProblem, Estate[]>>();

        /// <summary>
        /// The initial null is filtered out, so a subscriber gets nothing until the first Set.
        /// </summary>
        public IObservable<Either<ObserveUserEstatesProblem, Estate[]>> ObserveEstatesForUser() => user.Where(x => x != null);

        /// <summary>
        /// "Unsync" setters only replace the value in memory. A problem replaces any estates held
        /// before.
        /// </summary>
        public void SetEstatesForUserUnsync(ObserveUserEstatesProblem problem)
            => user.Value = Either<ObserveUserEstatesProblem, Estate[]>.From(problem);

        public void SetEstatesForUserUnsync(Estate[] estates)
            => user.Value = Either<ObserveUserEstatesProblem, Estate[]>.From(estates);

        public IObservable<Either<GetPortfolioEstatesProblem, Estate[]>> ObservePortfolioEstates() => portfolio.Where(x => x != null);

        /// <summary>
        /// Takes a ready Either. A null passed here is stored but never emitted to observers.
        /// </summary>
        public void SetPortfolioEstatesUnsync(Either<GetPortfolioEstatesProblem, Estate[]> estates) => portfolio.Value = estates;
    }
}
