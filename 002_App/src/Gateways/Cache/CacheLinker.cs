/*
 * Stores tour-to-record links as a flat list of pairs, loaded once from cache_links.json. The list
 * is rewritten whenever a call actually changes it. A cached file can be linked to several tours,
 * and LinkCount tells callers whether any tour still uses a record.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Contracts.Cache;
using Domain.Entities;

namespace App.Gateways.Cache
{
    /// <summary>
    /// The links between tours and cache records, kept on disk.
    /// </summary>
    public class CacheLinker : ICacheLinker
    {
        private const string FileName = "cache_links.json";

        private readonly ICacheDatabase database;

        private readonly List<TourCacheLink> links;

        public CacheLinker(ICacheDatabase database)
        {
            this.database = database;
            links = CacheFiles.Load<List<TourCacheLink>>(FileName);
        }

        public IEnumerable<CacheRecord> GetLinkedRecords(int tourId)
        {
            var records = new List<CacheRecord>();
            // A link whose record is no longer in the database is skipped, so the result can be
            // shorter than the number of links.
            foreach (var link in links.Where(l => l.TourId == tourId))
            {
                if (database.TryGet(link.CacheRecordId, out var record)) records.Add(record);
            }
            return records;
        }

        public void Link(int tourId, string recordId)
        {
            // Linking the same tour and record twice is a no-op, so each pair appears at most
            // once.
            if (links.Any(l => l.TourId == tourId && l.CacheRecordId == recordId)) return;
            links.Add(new TourCacheLink { TourId = tourId, CacheRecordId = recordId });
            CacheFiles.Save(FileName, links);
        }

        public void Unlink(int tourId, string recordId)
        {
            // Writes to disk only when at least one link was removed.
            if (links.RemoveAll(l => l.TourId == tourId && l.CacheRecordId == recordId) > 0) CacheFiles.Save(FileName, links);
        }

        public void UnlinkAll(int tourId)
        {
            if (links.RemoveAll(l => l.TourId == tourId) > 0) CacheFiles.Save(FileName, links);
        }

        /// <summary>
        /// Counts the tours that link the record. TourPersistenceHandle deletes the file only when
        /// this count is zero.
        /// </summary>
        public int LinkCount(string recordId) => links.Count(l => l.CacheRecordId == recordId);
    }
}
