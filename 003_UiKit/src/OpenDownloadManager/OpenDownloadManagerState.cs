using UiKit.Base;

namespace UiKit.OpenDownloadManager
{
    /// <summary>
    /// How many tours are being downloaded or stored; the download manager opens when there are any.
    /// </summary>
    public class OpenDownloadManagerState : IState
    {
        public readonly int Count;

        public OpenDownloadManagerState(int count)
        {
            Count = count;
        }
    }
}
