/*
 * Defines the base type for intents sent to the download-manager opening flow.
 */
using UiKit.Base;

namespace UiKit.OpenDownloadManager
{
    public abstract class OpenDownloadManagerIntent : IIntent
    {

    }
}
