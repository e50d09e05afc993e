/*
 * Shows every toast the presenter emits as a separate element under the sorter and removes it when
 * it hides. Show subscribes to the presenter state; Render creates an element for a non-null toast
 * and then dispatches an empty ShowToast, which replaces the state with a null toast that Render
 * skips. Each element is tracked in toasts and in the sorter until its onHide fires or Hide
 * destroys them all.
 */
using System;
using System.Collections.Generic;
using UiKit.Base;
using UnityEngine;
using Zenject;
using UiKit.Toast;
using UniRx;

namespace UiKit.Toast
{
    public class ToastView : BaseView
    {
        [SerializeField]
        private ToastViewElement toastPrefab;
        [SerializeField]
        private VerticalSorter toastSorter;

        [Inject]
        private readonly ToastPresenter toastPresenter; 
        
        private CompositeDisposable disposable = new CompositeDisposable();

        private List<ToastViewElement> toasts = new List<ToastViewElement>();

        public override void Show()
        {
            Subscribe(toastPresenter.State);
        }

        public override void Hide()
        {
            toasts.ForEach(element =>
            {
                // The handler is removed before ImmediatelyHide, so OnHideToast, which removes
                // items from toasts, cannot run while ForEach walks that list.
                element.onHide -= OnHideToast;
                element.ImmediatelyHide();
                Destroy(element.gameObject);
            });
            toasts.Clear();
            Unsubscribe();
            toastPresenter.Dispatch(new ToastIntent.ShowToast(null));
        }

        public override void ClickClose()
        {
        }

        protected void Subscribe(IObservable<ToastState> obs)
        {
            obs
                .Subscribe(Render)
                .AddTo(disposable);
        }

        protected void Unsubscribe()
        {
            disposable.Clear();
        }

        protected void Render(ToastState state)
        {
            if (state == null || state.Toast == null)
                return;

            ShowToast(state.Toast);
            toastPresenter.Dispatch(new ToastIntent.ShowToast(null));
        }

        private void ShowToast(global::UiKit.Toast.Toast toast)
        {
            var instance = Instantiate(toastPrefab, toastSorter.transform);
            instance.Set(toast);
            instance.Show(toast.durationInSeconds);
            
            toasts.Add(instance);
            toastSorter.Add(instance);
            instance.onHide += OnHideToast;
        }

        /// <summary>
        /// Runs once per element when it hides: it drops the element from the sorter and the list,
        /// then destroys its object.
        /// </summary>
        private void OnHideToast(ToastViewElement element)
        {
            toastSorter.Remove(element);
            element.onHide -= OnHideToast;
            toasts.Remove(element);
            Destroy(element.gameObject);
        }
    }
}
