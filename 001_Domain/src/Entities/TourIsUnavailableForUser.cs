namespace Domain.Entities
{
    /// <summary>
    /// The tour is no longer listed for the user.
    /// </summary>
    public class TourIsUnavailableForUser
    {
        public int TourId { get; }

        public TourIsUnavailableForUser(int tourId)
        {
            TourId = tourId;
        }
    }
}
