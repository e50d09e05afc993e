/*
 * Defines the intents a ToastPresenter accepts; ShowToast carries the toast to display, and
 * ToastView sends it with null.
 */
using UiKit.Base;

namespace UiKit.Toast
{
    public abstract class ToastIntent : IIntent
    {
        public class ShowToast : ToastIntent
        {
            public readonly global::UiKit.Toast.Toast Toast;

            public ShowToast(global::UiKit.Toast.Toast toast)
            {
                Toast = toast;
            }
        }
    }
}
