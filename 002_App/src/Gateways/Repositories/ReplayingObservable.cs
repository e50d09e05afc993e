/*
 * Combines a snapshot function with a stream of changes. Each subscriber first receives the values
 * the function returns at subscribe time, synchronously inside Subscribe, and then the later
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Gateways.Repositories
{
    /// <summary>
    /// Gives a new subscriber the current values first, then the changes.
    /// </summary>
    internal class ReplayingObservable<T> : IObservable<T>
    {
        private readonly Func<IEnumerable<T>> current;
        private readonly IObservable<T> changes;

        public ReplayingObservable(Func<IEnumerable<T>> current, IObservable<T> changes)
        {
            this.current = current;
            this.changes = changes;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // The ToArray snapshot is taken before any value is sent, so a change to the source
            // made by an observer during the replay does not disturb the loop.
            foreach (var value in current().ToArray()) observer.OnNext(value);
            return changes.Subscribe(observer);
        }
    }
}
