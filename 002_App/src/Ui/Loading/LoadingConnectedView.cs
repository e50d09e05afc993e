using UiKit.Connected;

namespace App.Ui.Loading
{
    /// <summary>
    /// The tour player's loading panel; the user cannot close it.
    /// </summary>
    public class LoadingConnectedView : ConnectedView
    {
        public override void ClickClose()
        {
        }
    }
}
