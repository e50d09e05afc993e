using UiKit.Base;

namespace UiKit.Loading
{
    /// <summary>
    /// Immutable; Show while the tour is busy and its view is not ready.
    /// </summary>
    public class LoadingState : IState
    {
        public readonly bool Show;

        public LoadingState(bool show)
        {
            Show = show;
        }
    }
}
