// Stand-in for UniTask's UniTask / UniTask<T> and their async method builders (Cysharp.Threading.Tasks).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Only two timings exist here, while UniTask's PlayerLoopTiming also lists Initialization,
    /// EarlyUpdate, FixedUpdate and others, so their int values differ too.
    /// </summary>
    public enum PlayerLoopTiming
    {
        Update,
        PreLateUpdate,
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        private readonly UniTaskPromise promise; // null: completed successfully

        internal UniTask(UniTaskPromise promise)
        {
            this.promise = promise;
        }

        public static UniTask CompletedTask => default;

        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        /// <summary>
        /// Each awaiter shares one promise, so this stub lets a task be awaited any number of
        /// times. A UniTask returned by a real async UniTask method may be awaited only once.
        /// </summary>
        public Awaiter GetAwaiter() => new Awaiter(promise);

        public void Forget() => promise?.Forget();

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskPromise promise;

            internal Awaiter(UniTaskPromise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.IsCompleted;

            public void GetResult() => promise?.ThrowIfFaulted();

            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly UniTaskPromise<T> promise; // null: completed with value
        private readonly T value;

        internal UniTask(UniTaskPromise<T> promise)
        {
            this.promise = promise;
            value = default;
        }

        internal UniTask(T value)
        {
            promise = null;
            this.value = value;
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTask<T> task;

            internal Awaiter(UniTask<T> task)
            {
                this.task = task;
            }

            public bool IsCompleted => task.promise == null || task.promise.IsCompleted;

            public T GetResult() => task.promise == null ? task.value : task.promise.GetResult();

            public void OnCompleted(Action continuation) => task.promise.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => task.promise.OnCompleted(continuation);
        }
    }

    internal class UniTaskPromise
    {
        private readonly object gate = new object();
        private List<(Action, SynchronizationContext)> continuations;
        private ExceptionDispatchInfo error;
        private volatile bool completed;
        private volatile bool observed;
        private Action runner;

        public bool IsCompleted => completed;

        public void OnCompleted(Action continuation)
        {
            observed = true;
            // The awaiting thread's SynchronizationContext is captured here, and on completion the
            // continuation is posted to it when completion runs under another context. UniTask
            // itself captures no context and runs continuations on the thread that completes the
            // task.
            var context = SynchronizationContext.Current;
            lock (gate)
            {
                if (!completed)
                {
                    (continuations ??= new List<(Action, SynchronizationContext)>()).Add((continuation, context));
                    return;
                }
            }
            continuation();
        }

        public void ThrowIfFaulted()
        {
            observed = true;
            error?.Throw();
        }

        public bool TrySetResult() => TryComplete(null);

        public bool TrySetException(Exception exception) => TryComplete(ExceptionDispatchInfo.Capture(exception));

        public bool TrySetCanceled(CancellationToken token) => TrySetException(new OperationCanceledException(token));

        public void Forget() => OnCompleted(() =>
        {
            if (error != null && !(error.SourceException is OperationCanceledException))
            {
                Debug.LogException(error.SourceException);
            }
        });

        public Action Runner<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (runner == null)
            {
                IAsyncStateMachine boxed = stateMachine;
                runner = boxed.MoveNext;
            }
            return runner;
        }

        protected bool TryComplete(ExceptionDispatchInfo exception)
        {
            List<(Action, SynchronizationContext)> toRun;
            lock (gate)
            {
                if (completed)
                {
                    return false;
                }
                error = exception;
                completed = true;
                toRun = continuations;
                continuations = null;
            }
            if (exception != null && toRun == null)
            {
                EngineLoop.Post(() =>
                {
                    if (!observed && !(exception.SourceException is OperationCanceledException))
                    {
                        Debug.LogException(exception.SourceException);
                    }
                });
            }
            if (toRun != null)
            {
                var current = SynchronizationContext.Current;
                foreach (var (continuation, context) in toRun)
                {
                    if (context == null || context == current)
                    {
                        continuation();
                    }
                    else
                    {
                        context.Post(state => ((Action)state)(), continuation);
                    }
                }
            }
            return true;
        }
    }

    internal sealed class UniTaskPromise<T> : UniTaskPromise
    {
        private T result;

        public bool TrySetResult(T value)
        {
            result = value;
            return TryComplete(null);
        }

        public T GetResult()
        {
            ThrowIfFaulted();
            return result;
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private UniTaskPromise promise;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { promise = new UniTaskPromise() };

        public UniTask Task => new UniTask(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => promise.TrySetResult();

        public void SetException(Exception exception) => promise.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(promise.Runner(ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(promise.Runner(ref stateMachine));
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        private UniTaskPromise<T> promise;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { promise = new UniTaskPromise<T>() };

        public UniTask<T> Task => new UniTask<T>(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result) => promise.TrySetResult(result);

        public void SetException(Exception exception) => promise.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(promise.Runner(ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(promise.Runner(ref stateMachine));
    }
}
