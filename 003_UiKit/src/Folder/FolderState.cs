using Domain.Entities;
using UiKit.Base;

namespace UiKit.Folder
{
    /// <summary>
    /// Immutable; the estates of the shown tab, or, when EstateId is set, that estate's tours.
    /// Problem is the text shown when the list could not be had.
    /// </summary>
    public class FolderState : IState
    {
        public readonly bool ShowPortfolio;
        public readonly Estate[] Estates;
        public readonly int? EstateId;
        public readonly string EstateTitle;
        public readonly TourBadge[] Tours;
        public readonly string Problem;

        public FolderState(bool showPortfolio, Estate[] estates, int? estateId, string estateTitle, TourBadge[] tours, string problem)
        {
            ShowPortfolio = showPortfolio;
            Estates = estates;
            EstateId = estateId;
            EstateTitle = estateTitle;
            Tours = tours;
            Problem = problem;
        }
    }
}
