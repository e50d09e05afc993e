/*
 * World-side overlay action with one method, SetActiveColorVR, taking an active flag.
 */
namespace UiKit.Overlay.Action
{
    public interface IChangeActiveWorld
    {
        void SetActiveColorVR(bool active);
    }
}
