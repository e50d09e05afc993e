// Stand-in for UniTask's timing factories (Cysharp.Threading.Tasks): Delay, Yield and DelayFrame on the frame loop (EngineLoop.AddPerFrame).
using System;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum DelayType
    {
        DeltaTime,
        UnscaledDeltaTime,
        Realtime,
    }

    public readonly partial struct UniTask
    {
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime,
                delayTiming, cancellationToken);

        /// <summary>
        /// delayTiming is ignored, so every delay is checked in Tick's per-frame pass after Update,
        /// not at the PlayerLoopTiming that UniTask would use.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            Func<float> clock = delayType == DelayType.Realtime ? () => Time.realtimeSinceStartup
                : delayType == DelayType.UnscaledDeltaTime ? () => Time.unscaledTime : () => Time.time;
            var end = clock() + (float)delayTimeSpan.TotalSeconds;
            return OnFrames(() => clock() >= end - 1e-5f, cancellationToken);
        }

        public static UniTask Yield(PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            DelayFrame(1, timing, cancellationToken);

        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            var end = Time.frameCount + Math.Max(delayFrameCount, 1);
            return OnFrames(() => Time.frameCount >= end, cancellationToken);
        }

        private static UniTask OnFrames(Func<bool> done, CancellationToken cancellationToken)
        {
            var promise = new UniTaskPromise();
            var startFrame = Time.frameCount;
            EngineLoop.AddPerFrame(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    promise.TrySetCanceled(cancellationToken);
                    return false;
                }
                if (Time.frameCount == startFrame || !done())
                {
                    return true;
                }
                promise.TrySetResult();
                return false;
            });
            return new UniTask(promise);
        }
    }
}
