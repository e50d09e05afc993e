// Stand-in for UniRx's subjects and disposables (UniRx): Subject, BehaviorSubject, ReactiveProperty, ReadOnlyReactiveProperty, ReactiveCommand, CompositeDisposable, Unit, over System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using Rx = System.Reactive.Subjects;
using RxDisposables = System.Reactive.Disposables;

namespace UniRx
{
    public readonly struct Unit : IEquatable<Unit>
    {
        public bool Equals(Unit other) => true;

        public override bool Equals(object obj) => obj is Unit;

        public override int GetHashCode() => 0;

        public override string ToString() => "()";
    }

    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly Rx.Subject<T> inner = new Rx.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);

        public void OnError(Exception error) => inner.OnError(error);

        public void OnCompleted() => inner.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

        public void Dispose() => inner.Dispose();
    }

    public sealed class BehaviorSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly Rx.BehaviorSubject<T> inner;

        public BehaviorSubject(T defaultValue)
        {
            inner = new Rx.BehaviorSubject<T>(defaultValue);
        }

        public T Value => inner.Value;

        public void OnNext(T value) => inner.OnNext(value);

        public void OnError(Exception error) => inner.OnError(error);

        public void OnCompleted() => inner.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

        public void Dispose() => inner.Dispose();
    }

    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        private readonly Rx.BehaviorSubject<T> inner;

        public ReactiveProperty(T initialValue = default)
        {
            inner = new Rx.BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get => inner.Value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(inner.Value, value))
                {
                    inner.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

        public void Dispose() => inner.OnCompleted();

        public override string ToString() => Value?.ToString() ?? "null";
    }

    public class ReadOnlyReactiveProperty<T> : IObservable<T>, IDisposable
    {
        private readonly Rx.ReplaySubject<T> latest = new Rx.ReplaySubject<T>(1);
        private readonly IDisposable connection;

        public ReadOnlyReactiveProperty(IObservable<T> source)
        {
            connection = source.Subscribe(new RelayObserver<T>(OnSourceNext, latest.OnError, latest.OnCompleted));
        }

        public T Value { get; private set; }

        public IDisposable Subscribe(IObserver<T> observer) => latest.Subscribe(observer);

        public void Dispose()
        {
            connection.Dispose();
            latest.OnCompleted();
        }

        private void OnSourceNext(T value)
        {
            Value = value;
            latest.OnNext(value);
        }
    }

    public class ReactiveCommand<T> : IObservable<T>, IDisposable
    {
        private readonly Rx.Subject<T> inner = new Rx.Subject<T>();

        /// <summary>
        /// Always pushes the parameter and returns true, because this stub has no CanExecute gate.
        /// UniRx's ReactiveCommand pushes nothing and returns false while CanExecute is false.
        /// </summary>
        public bool Execute(T parameter)
        {
            inner.OnNext(parameter);
            return true;
        }

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

        public void Dispose() => inner.OnCompleted();
    }

    public sealed class CompositeDisposable : IDisposable
    {
        private readonly RxDisposables.CompositeDisposable inner = new RxDisposables.CompositeDisposable();

        public void Add(IDisposable item) => inner.Add(item);

        public void Clear() => inner.Clear();

        public void Dispose() => inner.Dispose();
    }

    internal sealed class RelayObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;

        public RelayObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) => onNext(value);

        public void OnError(Exception error) => onError(error);

        public void OnCompleted() => onCompleted();
    }
}
