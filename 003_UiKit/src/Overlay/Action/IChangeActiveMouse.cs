/*
 * Mouse-side overlay action with one method, SetActiveColorTV, taking an active flag.
 */
namespace UiKit.Overlay.Action
{
    public interface IChangeActiveMouse
    {
        void SetActiveColorTV(bool active);
    }
}
