using UiKit.Base;
using UiKit.BadgesComponents;

namespace UiKit.DownloadManager
{
    public abstract class DownloadManagerIntent : IIntent
    {
        /// <summary>
        /// A tour badge's cancel, pause, resume, delete, download or update click.
        /// </summary>
        public class TourClick : DownloadManagerIntent
        {
            public readonly BadgeViewTypeClick Click;

            public TourClick(BadgeViewTypeClick click)
            {
                Click = click;
            }
        }
    }
}
