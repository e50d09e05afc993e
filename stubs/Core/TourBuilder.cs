// Stand-in for the tour engine's builder (Core.TourBuilder): makes the tour object from the meta and starts it at its first point.
using System;
using System.Linq;
using System.Threading;
using Core.DefaultBehaviours;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Core.TourBuilder
{
    public static class TourBuilder
    {
        public static async UniTask<ITourObject> Build(ITourDetailsProvider details, ITourAssetsProvider assets, ITourEnvironment environment,
            Action<ITourComposition> compose, CancellationToken token, IStartPoint startPoint = null)
        {
            token.ThrowIfCancellationRequested();
            var meta = details.Meta;
            var tour = new TourObject(meta, assets, environment);
            try
            {
                compose(tour);
                var (point, rotation) = startPoint != null ? startPoint.Find(meta) : (meta.Points[meta.StartPoint], meta.StartTourPointRotation);
                await tour.Start(point, rotation, token);
                return tour;
            }
            catch
            {
                tour.Dispose();
                environment.DestroyEverythingCreated();
                throw;
            }
        }
    }

    public interface IStartPoint
    {
        void ResetRotation();

        (TourPoint point, Quaternion? rotation) Find(TourMetaData meta);
    }

    public class StartPointKeepPosition : IStartPoint
    {
        private readonly Vector3 position;
        private Quaternion? rotation;

        public StartPointKeepPosition(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void ResetRotation() => rotation = TourModules.RegularModule.RegularModule.ResetRightAxis(rotation);

        public (TourPoint point, Quaternion? rotation) Find(TourMetaData meta) =>
            (meta.Points.Values.OrderBy(p => Vector3.Distance(p.Position, position)).First(), rotation);
    }

    public class SkyboxPoint : IStartPoint
    {
        private readonly int skybox;
        private Quaternion? rotation;

        public SkyboxPoint(int skybox, Quaternion? rotation)
        {
            this.skybox = skybox;
            this.rotation = rotation;
        }

        public void ResetRotation() => rotation = TourModules.RegularModule.RegularModule.ResetRightAxis(rotation);

        public (TourPoint point, Quaternion? rotation) Find(TourMetaData meta) =>
            (meta.Points.TryGetValue(skybox, out var point) ? point : meta.Points[meta.StartPoint], rotation);
    }

    public class TourPoint
    {
        public int Id { get; }
        public Vector3 Position { get; }
        public int Floor { get; }
        public string Panorama { get; }

        public TourPoint(int id, Vector3 position, int floor, string panorama)
        {
            Id = id;
            Position = position;
            Floor = floor;
            Panorama = panorama;
        }
    }
}
