using UiKit.Connected;

namespace UiKit.Minimap
{
    /// <summary>
    /// The tour player's minimap panel; the user cannot close it.
    /// </summary>
    public class MinimapConnectedView : ConnectedView
    {
        public override void ClickClose()
        {
        }
    }
}
