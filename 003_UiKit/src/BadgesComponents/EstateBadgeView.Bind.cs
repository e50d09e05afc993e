/*
 * Copies an estate payload's model id, title and preview sprite onto the badge.
 */
namespace UiKit.BadgesComponents
{
    public partial class EstateBadgeView
    {
        private void Bind(EstateBadgeBindPayload payload)
        {
            Id = payload.Model.Id;
            Title = payload.Title;
            preview.sprite = payload.Preview;
        }
    }
}
