using UiKit.Base;

namespace UiKit.Action
{
    /// <summary>
    /// Moves the playing tour to the point a goto action names; it works by subscribing.
    /// </summary>
    public interface IActionGotoInteractor : IInteractor
    {
    }
}
