/*
 * Central source of toasts: the error and info calls push a toast into a subject that presenters
 * observe.
 */
using System;
using UniRx;

namespace UiKit.Toast
{
    public class ToastUseCase
    {
        /// <summary>
        /// A Subject does not replay, so observers that subscribe later miss toasts already sent.
        /// </summary>
        private readonly Subject<Toast> toastSubject = new Subject<Toast>();

        public IObservable<Toast> Observe()
        {
            return toastSubject;
        }

        public void ErrorToast(string message)
        {
            toastSubject.OnNext(Toast.ErrorToast(message, Toast.Short));
        }

        public void InfoToast(string message)
        {
            toastSubject.OnNext(Toast.InfoToast(message, Toast.Long));
        }
    }
}
