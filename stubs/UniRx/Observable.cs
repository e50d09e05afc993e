// Stand-in for UniRx's Observable factories and operators (UniRx, UniRx.Triggers): the work is handed on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value, Scheduler.Immediate);

        public static IObservable<TEventArgs> FromEvent<TDelegate, TEventArgs>(
            Func<Action<TEventArgs>, TDelegate> conversion, Action<TDelegate> addHandler, Action<TDelegate> removeHandler) =>
            Rx.FromEvent(conversion, addHandler, removeHandler, Scheduler.Immediate);
    }

    public static class ObservableExtensions
    {
        /// <summary>
        /// An error that reaches a subscriber made here is logged with Debug.LogException, while
        /// UniRx's Subscribe(onNext) rethrows the error.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext, Debug.LogException);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

        public static IObservable<TR> CombineLatest<T1, T2, TR>(this IObservable<T1> left, IObservable<T2> right, Func<T1, T2, TR> selector) =>
            Rx.CombineLatest(left, right, selector);

        public static IObservable<TR> WithLatestFrom<T1, T2, TR>(this IObservable<T1> left, IObservable<T2> right, Func<T1, T2, TR> selector) =>
            Rx.WithLatestFrom(left, right, selector);

        public static ReadOnlyReactiveProperty<T> ToSequentialReadOnlyReactiveProperty<T>(this IObservable<T> source) =>
            new ReadOnlyReactiveProperty<T>(source);
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) =>
            Rx.Create<Unit>(observer =>
            {
                UnityEngine.Events.UnityAction listener = () => observer.OnNext(default);
                button.onClick.AddListener(listener);
                return () => button.onClick.RemoveListener(listener);
            });
    }
}

namespace UniRx.Triggers
{
    /// <summary>
    /// UniRx.Triggers holds no triggers in this stub; the empty class only makes the namespace
    /// exist, so a using of it compiles.
    /// </summary>
    internal static class TriggersNamespace
    {
    }
}
