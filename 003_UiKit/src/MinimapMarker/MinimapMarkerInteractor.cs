using System;
using System.Linq;
using Core;
using Core.TourModules.RegularModule;
using Cysharp.Threading.Tasks;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Action;
using UniRx;
using UnityEngine;

namespace UiKit.MinimapMarker
{
    /// <summary>
    /// Where the spectator is on the floor plans and where it looks. Plan positions run from 0 to 1
    /// across the tour's points (with a margin) on x and z, the same for every floor.
    /// </summary>
    public class MinimapMarkerInteractor : IMinimapMarkerInteractor
    {
        private const float Margin = 0.1f;

        private readonly BehaviorSubject<Vector2> position = new BehaviorSubject<Vector2>(Vector2.zero);
        private readonly BehaviorSubject<float> rotation = new BehaviorSubject<float>(0f);
        private ITourObject tourObject;
        private Core.Utils.TourMetaDataDeserializing.TourMetaData meta;
        private Vector2 min;
        private Vector2 size;

        public MinimapMarkerInteractor(GetLaunchedTour getLaunchedTour, TourPointUseCase tourPointUseCase)
        {
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
            tourPointUseCase.TourPointAsObservable().Subscribe(point => position.OnNext(ToPlan(point.Position)));
        }

        private void HandleTourStatus(TourLaunchStatus status)
        {
            if (status is TourLaunchStatus.Playing playing)
            {
                tourObject = playing.TourObject;
                meta = playing.Meta;
                var points = meta.Points.Values.Select(point => point.Position).ToList();
                var low = new Vector2(points.Min(p => p.x), points.Min(p => p.z));
                var high = new Vector2(points.Max(p => p.x), points.Max(p => p.z));
                var margin = Margin * Mathf.Max(Mathf.Max(high.x - low.x, high.y - low.y), 1f);
                min = low - margin * Vector2.one;
                size = high - low + 2 * margin * Vector2.one;
                position.OnNext(ToPlan(tourObject.CurrentTourPoint.Position));
                FollowRotation(tourObject);
            }
            else
            {
                tourObject = null;
            }
        }

        /// <summary>
        /// The engine tells no turn, so the spectator's heading is read each frame while its tour
        /// plays.
        /// </summary>
        private async void FollowRotation(ITourObject tour)
        {
            var spectator = tour.GetModule<RegularModule>().Spectator;
            while (tourObject == tour && spectator != null)
            {
                var heading = spectator.Rotation.eulerAngles.y;
                if (heading != rotation.Value)
                {
                    rotation.OnNext(heading);
                }
                await UniTask.Yield();
            }
        }

        private Vector2 ToPlan(Vector3 world) => new Vector2((world.x - min.x) / size.x, (world.z - min.y) / size.y);

        public IObservable<Vector2> PositionAsObservable() => position;

        public IObservable<float> RotationAsObservable() => rotation;

        /// <summary>
        /// Moves to the point of that floor nearest to the plan position; a floor without points
        /// does nothing.
        /// </summary>
        public void Click(Vector2 position, int floor)
        {
            if (tourObject == null)
            {
                return;
            }
            var target = new Vector2(min.x + position.x * size.x, min.y + position.y * size.y);
            var point = meta.Points.Values.Where(p => p.Floor == floor)
                .OrderBy(p => (new Vector2(p.Position.x, p.Position.z) - target).sqrMagnitude)
                .FirstOrDefault();
            if (point == null)
            {
                return;
            }
            var seconds = tourObject.GetModule<RegularModule>().MoveDurationFromDistanceInSec(Vector3.Distance(tourObject.CurrentTourPoint.Position, point.Position));
            tourObject.TargetPoint.OnNext(new TimePoint(point.Id, null, seconds));
        }
    }
}
