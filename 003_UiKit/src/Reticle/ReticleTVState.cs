/*
 * Holds where the pointer reticle is, how it scales and which look it has, and builds each next
 * state from the previous one. A position is either a screen point or a world point with a
 * rotation, and the view picks how to draw by which kind it gets.
 */
using UiKit.Base;
using UnityEngine;

namespace UiKit.Reticle
{
    /// <summary>
    /// Immutable snapshot; a null Position means the reticle is hidden.
    /// </summary>
    public class ReticleTVState : IState
    {
        public interface IPosition
        {
        }

        public class ScreenPosition : IPosition
        {
            public readonly Vector2 Position;

            public ScreenPosition(Vector2 position)
            {
                Position = position;
            }
        }

        public class WorldPosition : IPosition
        {
            public readonly Vector3 Point;
            public readonly Quaternion Rotation;

            public WorldPosition(Vector3 point, Quaternion rotation)
            {
                Point = point;
                Rotation = rotation;
            }
        }

        public readonly IPosition Position;
        public readonly IReticleInfo Info;
        public readonly ReticleType Type;

        private ReticleTVState(IPosition position, IReticleInfo info, ReticleType type)
        {
            Position = position;
            Info = info;
            Type = type;
        }

        /// <summary>
        /// Starts hidden, with no info, in the regular look.
        /// </summary>
        public static ReticleTVState CreateEmptyState() => new ReticleTVState(null, null, ReticleType.regular);

        /// <summary>
        /// A reposition ends the waiting look.
        /// </summary>
        public static ReticleTVState ChangePosition(IPosition position, IReticleInfo info, ReticleTVState prev) =>
            new ReticleTVState(position, info, prev.Type == ReticleType.WaitingForContent ? ReticleType.regular : prev.Type);

        /// <summary>
        /// Keeps position and info, so the look can change while the reticle stays put or stays
        /// hidden.
        /// </summary>
        public static ReticleTVState ChangeType(ReticleType type, ReticleTVState prev) => new ReticleTVState(prev.Position, prev.Info, type);

        /// <summary>
        /// Clears position and info but keeps the look, so a WaitingForContent look survives a
        /// disable and lasts until the next reposition.
        /// </summary>
        public static ReticleTVState Disable(ReticleTVState prev) => new ReticleTVState(null, null, prev.Type);
    }
}
