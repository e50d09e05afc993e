using UiKit.Base;

namespace UiKit.Action
{
    /// <summary>
    /// Opens the link of an href action; it works by subscribing.
    /// </summary>
    public interface IActionHrefInteractor : IInteractor
    {
    }
}
