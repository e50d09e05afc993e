using System.Threading;
using Core;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;

namespace SharedGateways.TourLaunch
{
    /// <summary>
    /// Builds the tour of a meta, one at a time, and tears it down.
    /// </summary>
    public interface ITourLauncher
    {
        UniTask<ITourObject> Launch(TourMetaData meta, int resolution, CancellationToken token, global::Core.TourBuilder.IStartPoint startPoint = null);

        UniTask Stop();
    }
}
