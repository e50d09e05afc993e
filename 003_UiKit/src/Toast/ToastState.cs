/*
 * Wraps the toast to show; ToastView.Render skips states whose Toast is null.
 */
using UiKit.Base;

namespace UiKit.Toast
{
    public class ToastState : IState
    {
        public readonly global::UiKit.Toast.Toast Toast;

        public ToastState(global::UiKit.Toast.Toast toast)
        {
            Toast = toast;
        }
    }
}
