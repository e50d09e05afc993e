/*
 * Screen-space highlighting contract with separate Tap and Long handlers.
 */
namespace UiKit.ScreenspaceHighlighting
{
    public interface IScreenspaceHighlighting
    {
        void Tap();
        void Long();
    }
}
