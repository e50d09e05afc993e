using Domain.Entities;

namespace Domain.Contracts.Cache
{
    /// <summary>
    /// Records of the cached files: id (the file's address) and destination relative to AppPath.Cache.
    /// </summary>
    public interface ICacheDatabase
    {
        bool TryGet(string recordId, out CacheRecord record);

        void Add(CacheRecord record);

        void Remove(string recordId);
    }
}
