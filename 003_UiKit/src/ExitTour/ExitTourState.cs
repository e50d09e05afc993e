using UiKit.Base;

namespace UiKit.ExitTour
{
    /// <summary>
    /// Immutable; Pressed while the exit button is held.
    /// </summary>
    public class ExitTourState : IState
    {
        public readonly bool Pressed;

        public ExitTourState(bool pressed)
        {
            Pressed = pressed;
        }
    }
}
