using UiKit.Base;

namespace UiKit.Loading
{
    /// <summary>
    /// The loading view sends no intents; the type fills the presenter's intent slot.
    /// </summary>
    public abstract class LoadingIntent : IIntent
    {
    }
}
