/*
 * Turns toasts from two sources, ShowToast intents and the interactor's stream, into ToastState
 * values; each toast, null included, replaces the current state.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Toast
{
    public class ToastPresenter : Presenter<ToastState, ToastIntent, IToastInteractor>
    {
        public ToastPresenter(IToastInteractor interactor) 
            : base(interactor)
        {
        }

        protected override void Bind()
        {
            // Only ShowToast intents pass the filter, so the cast in Select cannot fail.
            intents
                .Where(intent => intent is ToastIntent.ShowToast)
                .Select(intent => (ToastIntent.ShowToast)intent)
                .Subscribe(ShowToast);

            interactor.Observe()
                .Subscribe(ShowToast);
        }

        private void ShowToast(global::UiKit.Toast.Toast toast)
        {
            SetState(new ToastState(toast));
        }

        private void ShowToast(ToastIntent.ShowToast intent)
        {
            SetState(new ToastState(intent.Toast));
        }
    }
}
