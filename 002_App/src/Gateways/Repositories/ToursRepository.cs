/*
 * Holds the stored tours in a dictionary keyed by id, loaded once from tours.json. Each write
 * saves the whole set and then publishes the affected badges on the changes subject. Every reader
 * is a ReplayingObservable, so a subscriber first gets the current state synchronously and then
 * later changes. Persistence statuses are flattened into StoredStatus for JSON and rebuilt from
 * its Kind when read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Domain.Contracts;
using Domain.Entities;
using Newtonsoft.Json;
using UniRx;

namespace App.Gateways.Repositories
{
    /// <summary>
    /// The known tours' badges with their persistence status and the estates that list them, kept
    /// in tours.json under AppPath.Local.
    /// </summary>
    public class ToursRepository : IToursRepository
    {
        private static string FilePath => Path.Combine(AppPath.Local, "tours.json");

        /// <summary>
        /// The Stored records are changed in place by SetTour and SetToursOfEstate.
        /// </summary>
        private readonly Dictionary<int, Stored> tours;
        private readonly Subject<Either<TourIsUnavailableForUser, TourBadge>> changes =
            new Subject<Either<TourIsUnavailableForUser, TourBadge>>();

        public ToursRepository()
        {
            tours = Load().ToDictionary(t => t.Id);
        }

        /// <summary>
        /// Gives the stored badge, or a KeyNotFoundException Left for an unknown id, and then only
        /// later badges with this id. The TourIsUnavailableForUser events are Lefts and are dropped
        /// by WhereRight, so GetTour never reports them.
        /// </summary>
        public IObservable<Either<Exception, TourBadge>> GetTour(int tourId)
            => new ReplayingObservable<Either<Exception, TourBadge>>(
                () => new[] { tours.TryGetValue(tourId, out var t)
                    ? Either<Exception, TourBadge>.From(ToBadge(t))
                    : Either<Exception, TourBadge>.From(new KeyNotFoundException($"Tour {tourId} is not known")) },
                changes.WhereRight().Where(b => b.Id == tourId).Select(b => Either<Exception, TourBadge>.From(b)));

        public void SetTour(TourBadge tour)
        {
            // A tour seen for the first time is added with an empty estate list.
            if (!tours.TryGetValue(tour.Id, out var t)) tours[tour.Id] = t = new Stored { Id = tour.Id, EstateIds = new int[0] };
            Fill(t, tour);
            Save();
            changes.OnNext(Either<TourIsUnavailableForUser, TourBadge>.From(tour));
        }

        /// <summary>
        /// Each listing builds a fresh snapshot on every change to any tour, not only to the tours
        /// it contains.
        /// </summary>
        public IObservable<Either<Exception, IEnumerable<TourBadge>>> GetAllTours()
            => Listing(t => true).Select(b => Either<Exception, IEnumerable<TourBadge>>.From(b));

        /// <summary>
        /// A tour is included when it belongs to at least one of the given estates.
        /// </summary>
        public IObservable<Either<Exception, TourBadge[]>> GetTours(int[] estateIds)
            => Listing(t => t.EstateIds.Intersect(estateIds).Any()).Select(b => Either<Exception, TourBadge[]>.From(b));

        /// <summary>
        /// Applies the estate's latest server listing. For example, if estate 5 listed tours 1 and
        /// 2 and now lists 2 and 3, then tour 1 loses estate 5, tour 2 keeps its status and gets
        /// the new title and dates, and tour 3 is added with estate 5. After one save, tour 1 is
        /// announced unavailable if it belongs to no other estate. Then the badges for 2 and 3 are
        /// published.
        /// </summary>
        public void SetToursOfEstate(int estateId, TourBadge[] listed)
        {
            // Collected before the loop, so only tours that were in this estate earlier and are
            // missing from the new listing lose it.
            var gone = tours.Values.Where(t => t.EstateIds.Contains(estateId) && listed.All(l => l.Id != t.Id)).ToArray();
            foreach (var t in gone) t.EstateIds = t.EstateIds.Where(id => id != estateId).ToArray();
            var updated = new List<TourBadge>();
            foreach (var badge in listed)
            {
                // Stays null for a tour the repository has never stored.
                var status = (TourPersistenceStatus) null;
                if (tours.TryGetValue(badge.Id, out var t))
                {
                    var old = ToBadge(t);
                    // The server badge's own status is not used for a known tour. The stored one,
                    // such as Offline or Downloading, is kept.
                    status = old.PersistenceStatus;
                    // The server's copy is newer than the one stored.
                    if (status is TourPersistenceStatus.Offline offline && TourBadge.CompareUpdated(badge, old) > 0)
                        status = new TourPersistenceStatus.Deprecated(offline.TourSizeInBytes, offline.TexturesResolution);
                }
                else
                {
                    tours[badge.Id] = t = new Stored { Id = badge.Id, EstateIds = new int[0] };
                }

                var merged = badge.CopyWithChangedStatus(status);
                Fill(t, merged);
                if (!t.EstateIds.Contains(estateId)) t.EstateIds = t.EstateIds.Append(estateId).ToArray();
                updated.Add(merged);
            }

            // A single save covers the whole listing, and it happens before any event is
            // published.
            Save();
            foreach (var t in gone.Where(t => t.EstateIds.Length == 0)) SetUnavailable(t.Id);
            foreach (var badge in updated) changes.OnNext(Either<TourIsUnavailableForUser, TourBadge>.From(badge));
        }

        /// <summary>
        /// Replays every stored tour as a Right, then passes on every later change, including
        /// unavailability Lefts.
        /// </summary>
        public IObservable<Either<TourIsUnavailableForUser, TourBadge>> ObserveChanges()
            => new ReplayingObservable<Either<TourIsUnavailableForUser, TourBadge>>(
                () => tours.Values.Select(t => Either<TourIsUnavailableForUser, TourBadge>.From(ToBadge(t))), changes);

        private void SetUnavailable(int tourId)
            => changes.OnNext(Either<TourIsUnavailableForUser, TourBadge>.From(new TourIsUnavailableForUser(tourId)));

        /// <summary>
        /// The filter runs again against the whole dictionary for each change, so each emitted
        /// array is complete, not a difference.
        /// </summary>
        private IObservable<TourBadge[]> Listing(Func<Stored, bool> filter)
            => new ReplayingObservable<TourBadge[]>(
                () => new[] { Snapshot(filter) },
                changes.Select(_ => Snapshot(filter)));

        private TourBadge[] Snapshot(Func<Stored, bool> filter) => tours.Values.Where(filter).Select(ToBadge).ToArray();

        private static void Fill(Stored t, TourBadge badge)
        {
            t.Title = badge.Title;
            t.Preview = badge.Preview;
            t.Updated = badge.Updated;
            t.Status = ToStored(badge.PersistenceStatus);
        }

        private static TourBadge ToBadge(Stored t) => new TourBadge(t.Id, t.Title, t.Preview, FromStored(t.Status), t.Updated);

        /// <summary>
        /// Kind is the runtime class name, which FromStored matches with nameof. Renaming a status
        /// class would make saved tours load with the default status. The Order case stores the
        /// status it reverts to, recursively, in From.
        /// </summary>
        private static StoredStatus ToStored(TourPersistenceStatus status)
        {
            var s = new StoredStatus { Kind = status.GetType().Name, DownloadedBytes = status.DownloadedBytes };
            switch (status)
            {
                case TourPersistenceStatus.Online online:
                    s.TourSizeInBytes = online.TourSizeInBytes;
                    break;
                case TourPersistenceStatus.Order order:
                    s.TexturesResolution = order.TexturesResolution;
                    s.From = ToStored(order.GetRevertedStatus());
                    break;
                case TourPersistenceStatus.Downloading downloading:
                    s.TourSizeInBytes = downloading.TourSizeInBytes;
                    s.TexturesResolution = downloading.TexturesResolution;
                    break;
                case TourPersistenceStatus.Offline offline:
                    s.TourSizeInBytes = offline.TourSizeInBytes;
                    s.TexturesResolution = offline.TexturesResolution;
                    break;
                case TourPersistenceStatus.Deprecated deprecated:
                    s.TourSizeInBytes = deprecated.TourSizeInBytes;
                    s.TexturesResolution = deprecated.TexturesResolution;
                    break;
                case TourPersistenceStatus.Crash crash:
                    s.Reason = crash.Reason;
                    break;
            }

            return s;
        }

        /// <summary>
        /// Rebuilds a status from its Kind. An Order comes back around its saved Deprecated status,
        /// otherwise around its saved Online one, or Online(0, 0) when From is missing or of
        /// another kind. A null status or an unknown Kind gives Online from the stored byte counts,
        /// or zeros.
        /// </summary>
        private static TourPersistenceStatus FromStored(StoredStatus s)
        {
            switch (s?.Kind)
            {
                case nameof(TourPersistenceStatus.Order):
                    return FromStored(s.From) is TourPersistenceStatus.Deprecated deprecated
                        ? new TourPersistenceStatus.Order(deprecated, s.TexturesResolution)
                        : new TourPersistenceStatus.Order(
                            FromStored(s.From) as TourPersistenceStatus.Online ?? new TourPersistenceStatus.Online(0, 0),
                            s.TexturesResolution);
                case nameof(TourPersistenceStatus.Downloading):
                    return new TourPersistenceStatus.Downloading(s.DownloadedBytes, s.TourSizeInBytes, s.TexturesResolution);
                case nameof(TourPersistenceStatus.Offline):
                    return new TourPersistenceStatus.Offline(s.TourSizeInBytes, s.TexturesResolution);
                case nameof(TourPersistenceStatus.Deprecated):
                    return new TourPersistenceStatus.Deprecated(s.TourSizeInBytes, s.TexturesResolution);
                case nameof(TourPersistenceStatus.Crash):
                    return new TourPersistenceStatus.Crash(s.Reason, s.DownloadedBytes);
                default:
                    return new TourPersistenceStatus.Online(s?.DownloadedBytes ?? 0, s?.TourSizeInBytes ?? 0);
            }
        }

        /// <summary>
        /// Writes every tour on each call, indented.
        /// </summary>
        private void Save()
        {
            Directory.CreateDirectory(AppPath.Local);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(tours.Values, Formatting.Indented));
        }

        /// <summary>
        /// A missing, empty or unreadable file gives no tours, and a read failure is logged.
        /// </summary>
        private static IEnumerable<Stored> Load()
        {
            try
            {
                if (File.Exists(FilePath))
                    return JsonConvert.DeserializeObject<Stored[]>(File.ReadAllText(FilePath)) ?? new Stored[0];
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError($"ToursRepository :: Load : {e}");
            }

            return new Stored[0];
        }

        /// <summary>
        /// Holds the JSON shape of one tour; EstateIds lists the estates that currently list it.
        /// </summary>
        private class Stored
        {
            public int Id;
            public string Title;
            public string Preview;
            public DateTime Updated;
            public int[] EstateIds;
            public StoredStatus Status;
        }

        /// <summary>
        /// Uses one flat shape for every status kind. Fields that a kind does not use keep their
        /// defaults.
        /// </summary>
        private class StoredStatus
        {
            public string Kind;
            public long DownloadedBytes;
            public long TourSizeInBytes;
            public int TexturesResolution;
            public string Reason;
            public StoredStatus From;
        }
    }
}
