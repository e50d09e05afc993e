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
        /// <summary>
        /// The tour has its RegularModule and ModelModule before compose adds the others; it starts
        /// at the start point given, else at the meta's. A cancelled token ends it with
        /// OperationCanceledException, and a failed build leaves nothing behind.
        /// </summary>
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
        /// <summary>
        /// Keeps only the rotation's turn about the vertical axis (a headset sets the rest).
        /// </summary>
        void ResetRotation();

        (TourPoint point, Quaternion? rotation) Find(TourMetaData meta);
    }

    /// <summary>
    /// Starts at the point nearest to a position (e.g. where the previous tour stood).
    /// </summary>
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

    /// <summary>
    /// Starts at a point given by id; an id that the tour lacks starts at the meta's start point.
    /// </summary>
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

    /// <summary>
    /// A panorama point: Position is on its floor; Panorama is the path of its image, with {resolution} in it.
    /// </summary>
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
