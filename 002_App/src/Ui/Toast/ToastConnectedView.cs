/*
 * Connected toast view whose close click does nothing.
 */
using UiKit.Base;
using UiKit.Connected;

namespace App.Ui.Toast
{
    public class ToastConnectedView: ConnectedView
    {
        public override void ClickClose()
        {
        }
    }
}
