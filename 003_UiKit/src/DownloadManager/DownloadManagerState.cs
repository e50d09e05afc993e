using Domain.Entities;
using UiKit.Base;

namespace UiKit.DownloadManager
{
    /// <summary>
    /// The tours being downloaded or stored, by id.
    /// </summary>
    public class DownloadManagerState : IState
    {
        public readonly TourBadge[] Tours;

        public DownloadManagerState(TourBadge[] tours)
        {
            Tours = tours;
        }
    }
}
