namespace Domain.Entities
{
    /// <summary>
    /// Where a tour's files are: only on the server, ordered, downloading, stored, stored but older
    /// than the server's copy, or broken by a failed download.
    /// </summary>
    public abstract class TourPersistenceStatus
    {
        public long DownloadedBytes { get; }

        protected TourPersistenceStatus(long downloadedBytes)
        {
            DownloadedBytes = downloadedBytes;
        }

        /// <summary>
        /// Not stored; the byte counts keep a stopped download's progress.
        /// </summary>
        public class Online : TourPersistenceStatus
        {
            public long TourSizeInBytes { get; }

            public Online(long downloadedBytes, long tourSizeInBytes) : base(downloadedBytes)
            {
                TourSizeInBytes = tourSizeInBytes;
            }
        }

        /// <summary>
        /// Waiting for its turn to download; keeps the status it was ordered from.
        /// </summary>
        public class Order : TourPersistenceStatus
        {
            public int TexturesResolution { get; }

            private readonly TourPersistenceStatus from;

            public Order(Online from, int texturesResolution) : this((TourPersistenceStatus) from, texturesResolution)
            {
            }

            public Order(Deprecated from, int texturesResolution) : this((TourPersistenceStatus) from, texturesResolution)
            {
            }

            private Order(TourPersistenceStatus from, int texturesResolution) : base(from.DownloadedBytes)
            {
                this.from = from;
                TexturesResolution = texturesResolution;
            }

            public TourPersistenceStatus GetRevertedStatus() => from;
        }

        public class Downloading : TourPersistenceStatus
        {
            public long TourSizeInBytes { get; }
            public int TexturesResolution { get; }

            public Downloading(long downloadedBytes, long tourSizeInBytes, int texturesResolution) : base(downloadedBytes)
            {
                TourSizeInBytes = tourSizeInBytes;
                TexturesResolution = texturesResolution;
            }
        }

        public class Offline : TourPersistenceStatus
        {
            public long TourSizeInBytes { get; }
            public int TexturesResolution { get; }

            public Offline(long tourSizeInBytes, int texturesResolution) : base(tourSizeInBytes)
            {
                TourSizeInBytes = tourSizeInBytes;
                TexturesResolution = texturesResolution;
            }
        }

        /// <summary>
        /// Stored, but the server's copy is newer (TourBadge.Updated).
        /// </summary>
        public class Deprecated : TourPersistenceStatus
        {
            public long TourSizeInBytes { get; }
            public int TexturesResolution { get; }

            public Deprecated(long tourSizeInBytes, int texturesResolution) : base(tourSizeInBytes)
            {
                TourSizeInBytes = tourSizeInBytes;
                TexturesResolution = texturesResolution;
            }
        }

        public class Crash : TourPersistenceStatus
        {
            public string Reason { get; }

            public Crash(string reason, long downloadedBytes) : base(downloadedBytes)
            {
                Reason = reason;
            }
        }
    }
}
