using Cysharp.Threading.Tasks;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// Downloads one tour's files for a resolution and says how it ended.
    /// </summary>
    public interface IActualDownloading
    {
        UniTask<DownloadingProcessResponse> Execute(int tourId, int resolution);
    }
}
