/*
 * Uses three stores together for a tour's files: the database maps an address to a file on disk,
 * the linker records which tours use that file, and the tour record lists the server entries each
 * tour holds. EvaluateDiff compares a new server list with the tour record. DownloadForTour
 * fetches or reuses a file and updates all three stores. DeleteForTour unlinks the file and
 * removes it from disk once no tour links it. Downloads check the tour's status in
 * IToursRepository after the request returns.
 */
using System;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Contracts.Cache;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using UniRx;

namespace App.Gateways.Cache
{
    /// <summary>
    /// A tour's files in AppPath.Cache: a file is recorded once, linked to every tour that uses it,
    /// and removed when the last tour unlinks it.
    /// </summary>
    public class TourPersistenceHandle : ITourPersistenceHandle
    {
        private readonly ICacheDatabase database;

        private readonly ICacheLinker linker;

        private readonly ITourCacheRecord tourRecord;

        private readonly IServerApi server;

        private readonly GetCredentials getCredentials;

        private readonly IToursRepository tourRepo;

        public TourPersistenceHandle(ICacheDatabase database, ICacheLinker linker, ITourCacheRecord tourRecord, IServerApi server, GetCredentials getCredentials, IToursRepository tourRepo)
        {
            this.tourRepo = tourRepo;
            this.database = database;
            this.linker = linker;
            this.tourRecord = tourRecord;
            this.server = server;
            this.getCredentials = getCredentials;
        }

        /// <summary>
        /// A server file is downloaded when the tour does not hold an entry with the same Url and
        /// Size, or when its cached file is missing from disk. A held entry is deleted when no
        /// server file matches it by Url and Size. For example, held a.jpg of 100 bytes and new
        /// a.jpg of 120 bytes gives a download of the 120-byte entry and a delete of the 100-byte
        /// one. The method has no await and completes synchronously.
        /// </summary>
        public async UniTask<(TourFile[] Download, TourFile[] Delete)> EvaluateDiff(int tourId, TourFiles files)
        {
            var held = tourRecord.Get(tourId);
            var download = files.Files
                .Where(file => !held.Any(h => Same(h, file)) || !IsCached(file, false))
                .ToArray();
            var delete = held.Where(h => !files.Files.Any(file => Same(h, file))).ToArray();
            return (download, delete);
        }

        public async UniTask DownloadForTour(int tourId, TourFile file)
        {
            var id = CacheDatabase.RecordId(file.Url);
            // A file another tour already holds is only linked.
            if (!IsCached(file, true))
            {
                // Passes the stored credentials when there are some, otherwise null.
                var bytes = await server.GetFile(file.Url, getCredentials.Get().TryGetRight(out var c) ? c : default(Credentials?));
                // A cancel or delete during the request leaves nothing behind.
                if (!IsDownloading(tourId)) throw new OperationCanceledException();
                // The file is written under a ".part" name and then moved over the final name. A
                // failed write therefore never leaves a partial file under the name the database
                // points to.
                var destination = CacheDatabase.DestinationFor(id);
                var path = Path.Combine(AppPath.Cache, destination);
                Directory.CreateDirectory(AppPath.Cache);
                File.WriteAllBytes(path + ".part", bytes);
                File.Move(path + ".part", path, true);
                // Recorded only after the move, so a record always points to a complete file.
                database.Add(new CacheRecord { Id = id, Destination = destination });
            }
            // Runs for both a fresh download and a reused file, so a file shared by tours gets one
            // link per tour.
            linker.Link(tourId, id);
            tourRecord.Add(tourId, file);
        }

        public async UniTask DeleteForTour(int tourId, TourFile file)
        {
            var id = CacheDatabase.RecordId(file.Url);
            tourRecord.Remove(tourId, file);
            linker.Unlink(tourId, id);
            // The file stays while any other tour links it, and also when the database has no
            // record for it.
            if (linker.LinkCount(id) > 0 || !database.TryGet(id, out var record)) return;
            File.Delete(Path.Combine(AppPath.Cache, record.Destination));
            database.Remove(id);
        }

        private bool IsDownloading(int tourId)
        {
            var downloading = false;
            // This works synchronously because GetTour replays the stored badge during Subscribe,
            // before the method returns. An unknown tour yields a Left, which WhereRight drops, so
            // the flag stays false.
            tourRepo.GetTour(tourId).Take(1).WhereRight()
                .Subscribe(badge => downloading = badge.PersistenceStatus is TourPersistenceStatus.Downloading);
            return downloading;
        }

        private static bool Same(TourFile a, TourFile b) => a.Url == b.Url && a.Size == b.Size;

        /// <summary>
        /// With checkSize, a file of another size (an older version under the same address) counts as missing.
        /// </summary>
        private bool IsCached(TourFile file, bool checkSize)
        {
            if (!database.TryGet(CacheDatabase.RecordId(file.Url), out var record)) return false;
            var info = new FileInfo(Path.Combine(AppPath.Cache, record.Destination));
            // A size of zero or less counts as unknown, so any length is accepted for it.
            return info.Exists && (!checkSize || file.Size <= 0 || info.Length == file.Size);
        }
    }
}
