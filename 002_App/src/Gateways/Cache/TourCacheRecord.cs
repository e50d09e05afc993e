/*
 * Maps each tour id to the server file entries cached for that tour, loaded once from
 * tour_cache_files.json and rewritten whole on each change. Entries for a tour are matched by Url,
 * so a tour holds at most one entry per address.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Contracts.Cache;
using Domain.Entities;

namespace App.Gateways.Cache
{
    /// <summary>
    /// For each tour, the server's entries of the files the cache holds for it, kept on disk.
    /// </summary>
    public class TourCacheRecord : ITourCacheRecord
    {
        private const string FileName = "tour_cache_files.json";

        private readonly Dictionary<int, List<TourFile>> files;

        public TourCacheRecord()
        {
            files = CacheFiles.Load<Dictionary<int, List<TourFile>>>(FileName);
        }

        /// <summary>
        /// Returns a copy of the entries, so callers cannot change the stored list. An unknown tour
        /// gives an empty array.
        /// </summary>
        public TourFile[] Get(int tourId) =>
            files.TryGetValue(tourId, out var list) ? list.ToArray() : new TourFile[0];

        public void Add(int tourId, TourFile file)
        {
            if (!files.TryGetValue(tourId, out var list)) files[tourId] = list = new List<TourFile>();
            // An entry with the same Url, such as one of an older size, is replaced by the new
            // one.
            list.RemoveAll(f => f.Url == file.Url);
            list.Add(file);
            CacheFiles.Save(FileName, files);
        }

        public void Remove(int tourId, TourFile file)
        {
            // Matches by Url only, not by size. The file is written only when something was
            // removed.
            if (files.TryGetValue(tourId, out var list) && list.RemoveAll(f => f.Url == file.Url) > 0)
                CacheFiles.Save(FileName, files);
        }

        public void Remove(int tourId)
        {
            if (files.Remove(tourId)) CacheFiles.Save(FileName, files);
        }
    }
}
