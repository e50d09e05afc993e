using Cysharp.Threading.Tasks;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// A tour's files in the cache: what to download and delete against the server's list, and
    /// downloading (recorded and linked) or deleting (unlinked; removed when no tour links it) one file.
    /// </summary>
    public interface ITourPersistenceHandle
    {
        UniTask<(TourFile[] Download, TourFile[] Delete)> EvaluateDiff(int tourId, TourFiles files);

        UniTask DownloadForTour(int tourId, TourFile file);

        UniTask DeleteForTour(int tourId, TourFile file);
    }
}
