/*
 * Exposes the toast stream of ToastUseCase through IToastInteractor, so ToastPresenter receives
 * toasts raised anywhere through that use case.
 */
using System;
using UiKit.Base;

namespace UiKit.Toast
{
    public class ToastInteractor : IToastInteractor
    {
        private ToastUseCase toastUseCase;

        public ToastInteractor(ToastUseCase toastUseCase)
        {
            this.toastUseCase = toastUseCase;
        }
        
        public IObservable<global::UiKit.Toast.Toast> Observe()
        {
            return toastUseCase.Observe();
        }
    }
}
