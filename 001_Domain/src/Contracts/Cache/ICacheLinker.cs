using System.Collections.Generic;
using Domain.Entities;

namespace Domain.Contracts.Cache
{
    /// <summary>
    /// Which tour uses which cache record; a record shared by two tours is kept until neither uses it.
    /// </summary>
    public interface ICacheLinker
    {
        /// <summary>
        /// A copy: it stays the same after UnlinkAll.
        /// </summary>
        IEnumerable<CacheRecord> GetLinkedRecords(int tourId);

        void Link(int tourId, string recordId);

        void Unlink(int tourId, string recordId);

        void UnlinkAll(int tourId);

        int LinkCount(string recordId);
    }
}
