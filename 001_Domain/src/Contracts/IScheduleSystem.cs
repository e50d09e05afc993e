using System;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// One download at a time: Schedule emits when the tour's turn comes, Ok hands the turn to the
    /// next tour, Retry emits again for the same tour after a pause.
    /// </summary>
    public interface IScheduleSystem
    {
        IObservable<(TourBadge tour, int resolution)> Schedule(TourBadge tour, int resolution);

        void Ok();

        void Retry(TourBadge tour, int resolution);
    }
}
