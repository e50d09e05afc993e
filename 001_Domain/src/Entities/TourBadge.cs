/*
 * Short tour summary with id, title, preview, persistence status and update time, plus a copy
 * method that replaces only the status.
 */
using System;

namespace Domain.Entities
{
    /// <summary>
    /// Сокращенное описание тура для отображения в детальном списке тура (In.Estate.estate)
    /// </summary>
    public partial struct TourBadge
    {
        public readonly int Id;
        public readonly string Title;
        public readonly string Preview;
        public readonly TourPersistenceStatus PersistenceStatus;
        public readonly DateTime Updated;

        public TourBadge(int id, string title, string preview, TourPersistenceStatus persistenceStatus, DateTime updated)
        {
            Id = id;
            Title = title;
            Preview = preview;
            // A null status defaults to TourPersistenceStatus.Online(0, 0), so PersistenceStatus
            // is never null after this constructor.
            PersistenceStatus = persistenceStatus ?? new TourPersistenceStatus.Online(0, 0);
            Updated = updated;
        }

        /// <summary>
        /// PersistenceStatus is not compared, so a copy made by CopyWithChangedStatus still equals
        /// the original. Updated counts as matching when CompareUpdated returns 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof(TourBadge)) return false;
            var otherBadge = (TourBadge) obj;

            if (otherBadge.Id != Id) return false;
            if (otherBadge.Title != Title) return false;
            if (otherBadge.Preview != Preview) return false;
            if (CompareUpdated(this, otherBadge) != 0) return false;
            return true;
        }

        /// <summary>
        /// Returns a new badge and leaves this one unchanged, since all its fields are readonly.
        /// </summary>
        public TourBadge CopyWithChangedStatus(TourPersistenceStatus status)
        {
            return new TourBadge(Id, Title, Preview, status, Updated);
        }
    }
}
