/*
 * Each Schedule call gets its own Subject, and the Subjects wait in a FIFO queue. The one being
 * served is held in current. That Subject receives the tour and resolution once when its turn
 * starts, again on each Retry, and completes on Ok, which then starts the next entry. Whoever
 * holds the turn must call Ok when it is done, or every later entry waits forever.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace App.Gateways.Cache
{
    /// <summary>
    /// A queue of downloads, one at a time. A turn is given on the next frame, so the caller has
    /// subscribed to what Schedule returned by then.
    /// </summary>
    public class ScheduleSystem : IScheduleSystem
    {
        private const int RetryPauseMs = 3000;

        private readonly Queue<(Subject<(TourBadge tour, int resolution)> turn, TourBadge tour, int resolution)> queue =
            new Queue<(Subject<(TourBadge tour, int resolution)>, TourBadge, int)>();

        private Subject<(TourBadge tour, int resolution)> current;

        public IObservable<(TourBadge tour, int resolution)> Schedule(TourBadge tour, int resolution)
        {
            var turn = new Subject<(TourBadge tour, int resolution)>();
            queue.Enqueue((turn, tour, resolution));
            // Only starts serving when idle. Otherwise the new entry waits behind the others.
            if (current == null) Next();
            return turn;
        }

        public void Ok()
        {
            // Completes the finished turn and clears current before dequeuing the next entry.
            current?.OnCompleted();
            current = null;
            Next();
        }

        public async void Retry(TourBadge tour, int resolution)
        {
            var turn = current;
            await UniTask.Delay(RetryPauseMs);
            // Repeats the request only if the same turn is still current after the 3 second pause.
            // An Ok that arrives during the pause stops the repeat.
            if (turn == current) turn?.OnNext((tour, resolution));
        }

        private async void Next()
        {
            if (queue.Count == 0) return;
            var next = queue.Dequeue();
            // Set before the yield, so a Schedule call made during that frame only enqueues and
            // does not start a second turn.
            current = next.turn;
            await UniTask.Yield(PlayerLoopTiming.Update);
            next.turn.OnNext((next.tour, next.resolution));
        }
    }
}
