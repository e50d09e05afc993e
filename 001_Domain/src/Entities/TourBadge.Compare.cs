using System;

namespace Domain.Entities
{
    public partial struct TourBadge
    {
        /// <summary>
        /// Orders by Updated: negative when a is older than b.
        /// </summary>
        public static int CompareUpdated(TourBadge a, TourBadge b) => DateTime.Compare(a.Updated, b.Updated);

        public override int GetHashCode() => HashCode.Combine(Id, Title, Preview, Updated);
    }
}
