using UiKit.Base;
using UiKit.BadgesComponents;

namespace UiKit.Folder
{
    public abstract class FolderIntent : IIntent
    {
        public class OpenEstate : FolderIntent
        {
            public readonly int EstateId;
            public readonly string Title;

            public OpenEstate(int estateId, string title)
            {
                EstateId = estateId;
                Title = title;
            }
        }

        /// <summary>
        /// Back from an estate's tours to the estates.
        /// </summary>
        public class Back : FolderIntent
        {
        }

        /// <summary>
        /// A tour badge's download, delete, cancel, pause, resume or update click.
        /// </summary>
        public class TourClick : FolderIntent
        {
            public readonly BadgeViewTypeClick Click;

            public TourClick(BadgeViewTypeClick click)
            {
                Click = click;
            }
        }
    }
}
