// Stand-in for the tour engine (Core): the tour object, its modules and spectator, moving between the meta's points without rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Core.TourBuilder;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Regular = Core.TourModules.RegularModule.RegularModule;

namespace Core
{
    public interface ITourObject : IDisposable
    {
        TourPoint CurrentTourPoint { get; }
        IObserver<TimePoint> TargetPoint { get; }
        IObserver<Vector3> RawPoint { get; }
        IObserver<Vector3> MoveTowards { get; }
        IObservable<bool> Processing { get; }
        IObservable<TourPoint> SkipTransactionObservable { get; }
        IObservable<Exception> ErrorObservable { get; }
        Spectator RealSpectator { get; }
        T GetModule<T>() where T : class;
        bool TryGetModule<T>(out T module) where T : class;
    }

    public class TimePoint
    {
        public readonly int Point;
        public readonly Quaternion? Rotation;
        public readonly float Seconds;

        public TimePoint(int point, Quaternion? rotation, float seconds)
        {
            Point = point;
            Rotation = rotation;
            Seconds = seconds;
        }
    }

    public interface ITourEnvironment
    {
        GameObject Create(string name);
        void DestroyEverythingCreated();
    }

    public interface ITourComposition
    {
        T GetModule<T>() where T : class;
        void AddModule(TourModule module);
        void InsertModule(TourModule module, int index);
    }

    public interface ITourAssetsProvider
    {
        bool IsReady(TourPoint point);
        UniTask Load(TourPoint point);
    }

    public abstract class TourModule : IDisposable
    {
        public virtual void OnStart(ITourObject tour)
        {
        }

        public virtual void OnPoint(TourPoint point)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    public class Spectator : MonoBehaviour
    {
        public Quaternion Rotation => transform.rotation;

        public void AttachToMe(Transform rig)
        {
            rig.SetParent(transform, false);
            rig.localPosition = Vector3.zero;
            rig.localRotation = Quaternion.identity;
        }
    }

    internal sealed class TourObject : ITourObject, ITourComposition
    {
        private const float EyeHeight = 1.6f;
        private const float FadeSeconds = 0.3f;

        private readonly List<TourModule> modules = new List<TourModule>();
        private readonly Subject<TimePoint> targetPoint = new Subject<TimePoint>();
        private readonly Subject<Vector3> rawPoint = new Subject<Vector3>();
        private readonly Subject<Vector3> moveTowards = new Subject<Vector3>();
        private readonly BehaviorSubject<bool> processing = new BehaviorSubject<bool>(false);
        private readonly Subject<TourPoint> skipTransaction = new Subject<TourPoint>();
        private readonly Subject<Exception> errors = new Subject<Exception>();
        private readonly IDisposable[] inputs;
        private readonly ITourAssetsProvider assets;
        private bool moving;
        private bool disposed;

        internal readonly TourMetaData Meta;

        public TourObject(TourMetaData meta, ITourAssetsProvider assets, ITourEnvironment environment)
        {
            Meta = meta;
            this.assets = assets;
            RealSpectator = environment.Create("Spectator").AddComponent<Spectator>();
            modules.Add(new Regular(RealSpectator));
            modules.Add(new TourModules.ModelModule.ModelModule(meta, environment));
            inputs = new[]
            {
                targetPoint.Subscribe(t =>
                {
                    if (Meta.Points.TryGetValue(t.Point, out var point))
                        MoveTo(point, t.Rotation, t.Seconds);
                    else
                        errors.OnNext(new KeyNotFoundException($"The tour has no point {t.Point}"));
                }),
                rawPoint.Subscribe(hit => MoveTo(Meta.Points.Values.OrderBy(p => Vector3.Distance(p.Position, hit)).First(), null, null)),
                moveTowards.Subscribe(direction => MoveTo(Towards(direction), null, null)),
            };
        }

        public TourPoint CurrentTourPoint { get; private set; }
        public IObserver<TimePoint> TargetPoint => targetPoint;
        public IObserver<Vector3> RawPoint => rawPoint;
        public IObserver<Vector3> MoveTowards => moveTowards;
        public IObservable<bool> Processing => processing;
        public IObservable<TourPoint> SkipTransactionObservable => skipTransaction;
        public IObservable<Exception> ErrorObservable => errors;
        public Spectator RealSpectator { get; }

        public T GetModule<T>() where T : class => modules.OfType<T>().FirstOrDefault();

        public bool TryGetModule<T>(out T module) where T : class => (module = GetModule<T>()) != null;

        public void AddModule(TourModule module) => modules.Add(module);

        public void InsertModule(TourModule module, int index) => modules.Insert(index, module);

        internal async UniTask Start(TourPoint point, Quaternion? rotation, CancellationToken token)
        {
            processing.OnNext(true);
            await assets.Load(point);
            token.ThrowIfCancellationRequested();
            foreach (var module in modules.ToList())
                module.OnStart(this);
            Arrive(point, rotation);
            processing.OnNext(false);
            FadeOutOnceHandedOver();
        }

        /// <summary>
        /// The view clears the frame after the start, once the tour has been handed over.
        /// </summary>
        private async void FadeOutOnceHandedOver()
        {
            await UniTask.DelayFrame(1);
            if (!disposed)
                GetModule<Regular>().RequestFade(false, FadeSeconds);
        }

        internal void Report(Exception e)
        {
            if (!disposed)
                errors.OnNext(e);
        }

        internal void SetProcessing(bool value) => processing.OnNext(value);

        private TourPoint Towards(Vector3 direction)
        {
            if (CurrentTourPoint == null)
                return null;
            var flat = new Vector3(direction.x, 0, direction.z);
            return Meta.Points.Values
                .Where(p => p != CurrentTourPoint && p.Floor == CurrentTourPoint.Floor)
                .Select(p => (point: p, way: p.Position - CurrentTourPoint.Position))
                .Where(t => Vector3.Angle(flat, new Vector3(t.way.x, 0, t.way.z)) < 45f)
                .OrderBy(t => t.way.sqrMagnitude)
                .Select(t => t.point)
                .FirstOrDefault();
        }

        private async void MoveTo(TourPoint to, Quaternion? rotation, float? seconds)
        {
            if (moving || disposed || to == null || CurrentTourPoint == null || to == CurrentTourPoint && rotation == null)
                return;
            moving = true;
            var regular = GetModule<Regular>();
            regular.SetMoving(true);
            try
            {
                var distance = Vector3.Distance(CurrentTourPoint.Position, to.Position);
                if (!assets.IsReady(to))
                {
                    skipTransaction.OnNext(to);
                    processing.OnNext(true);
                    try
                    {
                        await assets.Load(to);
                    }
                    finally
                    {
                        processing.OnNext(false);
                    }
                    await Teleport(to, rotation, regular);
                }
                else if (distance > regular.TeleportationDistance)
                {
                    await Teleport(to, rotation, regular);
                }
                else
                {
                    regular.SetSmooth(true);
                    await UniTask.Delay((int)(1000 * (seconds ?? regular.MoveDurationFromDistanceInSec(distance))));
                    if (!disposed)
                        Arrive(to, rotation);
                    regular.SetSmooth(false);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                moving = false;
                regular.SetMoving(false);
            }
        }

        private async UniTask Teleport(TourPoint to, Quaternion? rotation, Regular regular)
        {
            if (disposed)
                return;
            regular.RequestFade(true, FadeSeconds);
            await UniTask.Delay((int)(FadeSeconds * 1000));
            if (disposed)
                return;
            Arrive(to, rotation);
            regular.RequestFade(false, FadeSeconds);
        }

        private void Arrive(TourPoint point, Quaternion? rotation)
        {
            CurrentTourPoint = point;
            RealSpectator.transform.position = point.Position + EyeHeight * Vector3.up;
            if (rotation.HasValue)
                GetModule<Regular>().Look(rotation.Value);
            foreach (var module in modules.ToList())
                module.OnPoint(point);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            foreach (var input in inputs)
                input.Dispose();
            foreach (var module in modules)
                module.Dispose();
        }
    }
}
