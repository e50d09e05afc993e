using Domain.Entities;

namespace Domain.Contracts.Cache
{
    /// <summary>
    /// The files (as the server listed them) that the cache holds for each tour.
    /// </summary>
    public interface ITourCacheRecord
    {
        TourFile[] Get(int tourId);

        void Add(int tourId, TourFile file);

        void Remove(int tourId, TourFile file);

        void Remove(int tourId);
    }
}
