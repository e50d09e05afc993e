using Domain.Entities;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Data for a tour badge, including the creator that pools it.
    /// </summary>
    public class TourBadgeBindPayload : IBindPayload
    {
        public BadgesCreator Creator { get; private set; }
        public readonly TourBadge Model;

        public TourBadgeBindPayload(BadgesCreator creator, TourBadge model)
        {
            Creator = creator;
            Model = model;
        }
    }
}
