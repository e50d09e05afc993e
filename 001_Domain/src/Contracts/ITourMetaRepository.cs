using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// The meta of the tours stored offline, kept on disk.
    /// </summary>
    public interface ITourMetaRepository
    {
        void SetMetaForTour(int tourId, TourMeta meta);

        /// <summary>
        /// Null when none is kept.
        /// </summary>
        TourMeta GetMetaForTour(int tourId);

        void RemoveMetaForTour(int tourId);
    }
}
