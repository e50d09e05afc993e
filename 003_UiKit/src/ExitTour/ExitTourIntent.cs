using UiKit.Base;

namespace UiKit.ExitTour
{
    /// <summary>
    /// Press and release of the exit button; the release after a press leaves the tour.
    /// </summary>
    public abstract class ExitTourIntent : IIntent
    {
        public class ExitButtonDown : ExitTourIntent
        {
        }

        public class ExitButtonUp : ExitTourIntent
        {
        }
    }
}
