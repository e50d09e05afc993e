/*
 * Links a tour id to the id of its cache record.
 */
namespace Domain.Entities
{
    public struct TourCacheLink
    {
        public int TourId { get; set; }
        public string CacheRecordId { get; set; }
    }
}
