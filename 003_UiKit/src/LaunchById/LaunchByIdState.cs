using UiKit.Base;

namespace UiKit.LaunchById
{
    /// <summary>
    /// Immutable; TourId is the id found in the text, Problem the text shown when there was none.
    /// </summary>
    public class LaunchByIdState : IState
    {
        public readonly int? TourId;
        public readonly string Problem;

        public LaunchByIdState(int? tourId, string problem)
        {
            TourId = tourId;
            Problem = problem;
        }
    }
}
