// Stand-in for UniTask's bridges (Cysharp.Threading.Tasks): IObservable.ToUniTask, UniTask<T>.ToObservable, and awaiters for AsyncOperation and IEnumerator coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskObservableExtensions
    {
        public static UniTask<T> ToUniTask<T>(this IObservable<T> source, bool useFirstValue = false, CancellationToken cancellationToken = default)
        {
            var promise = new UniTaskPromise<T>();
            var subscription = new SingleAssignmentDisposable();
            var hasValue = false;
            var last = default(T);
            if (cancellationToken.CanBeCanceled)
            {
                cancellationToken.Register(() =>
                {
                    subscription.Dispose();
                    promise.TrySetCanceled(cancellationToken);
                });
            }
            subscription.Disposable = source.Subscribe(System.Reactive.Observer.Create<T>(
                value =>
                {
                    if (useFirstValue)
                    {
                        subscription.Dispose();
                        promise.TrySetResult(value);
                        return;
                    }
                    hasValue = true;
                    last = value;
                },
                error => promise.TrySetException(error),
                () =>
                {
                    if (hasValue)
                    {
                        promise.TrySetResult(last);
                    }
                    else
                    {
                        promise.TrySetException(new InvalidOperationException("Sequence has no elements"));
                    }
                }));
            return new UniTask<T>(promise);
        }

        public static IObservable<T> ToObservable<T>(this UniTask<T> task)
        {
            var subject = new AsyncSubject<T>();
            var awaiter = task.GetAwaiter();
            Action forward = () =>
            {
                T result;
                try
                {
                    result = awaiter.GetResult();
                }
                catch (Exception e)
                {
                    subject.OnError(e);
                    return;
                }
                subject.OnNext(result);
                subject.OnCompleted();
            };
            if (awaiter.IsCompleted)
            {
                forward();
            }
            else
            {
                awaiter.OnCompleted(forward);
            }
            return Rx.AsObservable(subject);
        }
    }

    public static class UnityAsyncExtensions
    {
        public static AsyncOperationAwaiter GetAwaiter(this AsyncOperation operation) => new AsyncOperationAwaiter(operation);
    }

    public readonly struct AsyncOperationAwaiter : ICriticalNotifyCompletion
    {
        private readonly AsyncOperation operation;

        public AsyncOperationAwaiter(AsyncOperation operation)
        {
            this.operation = operation;
        }

        public bool IsCompleted => operation.isDone;

        public void GetResult()
        {
        }

        public void OnCompleted(Action continuation)
        {
            var fired = false;
            var op = operation;
            Action<AsyncOperation> handler = null;
            handler = _ =>
            {
                if (fired)
                {
                    return;
                }
                fired = true;
                op.completed -= handler;
                continuation();
            };
            op.completed += handler;
            if (op.isDone)
            {
                handler(op);
            }
        }

        public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
    }

    public static class EnumeratorAsyncExtensions
    {
        public static UniTask.Awaiter GetAwaiter(this IEnumerator enumerator) => RunCoroutine(enumerator).GetAwaiter();

        private static UniTask RunCoroutine(IEnumerator routine)
        {
            var promise = new UniTaskPromise();
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            AsyncOperation waiting = null;
            var frame = Time.frameCount;
            Func<bool> step = () =>
            {
                try
                {
                    while (stack.Count > 0)
                    {
                        var top = stack.Peek();
                        if (!top.MoveNext())
                        {
                            stack.Pop();
                            continue;
                        }
                        // Only nested IEnumerators and AsyncOperations are waited on here; any
                        // other yielded value, null included, resumes on the next frame, whereas
                        // UniTask also waits out a yielded WaitForSeconds.
                        if (top.Current is IEnumerator nested)
                        {
                            stack.Push(nested);
                            continue;
                        }
                        waiting = top.Current as AsyncOperation;
                        frame = Time.frameCount;
                        return true;
                    }
                    promise.TrySetResult();
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                }
                return false;
            };
            if (step())
            {
                EngineLoop.AddPerFrame(() => frame == Time.frameCount || (waiting != null && !waiting.isDone) || step());
            }
            return new UniTask(promise);
        }
    }
}
