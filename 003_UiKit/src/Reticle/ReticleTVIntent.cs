using UiKit.Base;
using UnityEngine;

namespace UiKit.Reticle
{
    /// <summary>
    /// Where the pointer reticle goes and how it looks: on the screen, on a world-space UI plane or
    /// on a surface given by its normal.
    /// </summary>
    public abstract class ReticleTVIntent : IIntent
    {
        public class ChangeType : ReticleTVIntent
        {
            public readonly ReticleType Type;

            public ChangeType(ReticleType type)
            {
                Type = type;
            }
        }

        public class DisableReticle : ReticleTVIntent
        {
        }

        public class ChangePosition : ReticleTVIntent
        {
            public readonly ReticleTVState.IPosition Position;
            public readonly IReticleInfo Info;

            public ChangePosition(Vector2 screenPosition, IReticleInfo info)
            {
                Position = new ReticleTVState.ScreenPosition(screenPosition);
                Info = info;
            }

            public ChangePosition(Vector3 point, Quaternion rotation, IReticleInfo info)
            {
                Position = new ReticleTVState.WorldPosition(point, rotation);
                Info = info;
            }

            /// <summary>
            /// The reticle lies on the surface, facing along the normal towards the viewer.
            /// </summary>
            public ChangePosition(Vector3 point, Vector3 normal, IReticleInfo info)
            {
                Position = new ReticleTVState.WorldPosition(point, Quaternion.LookRotation(-normal));
                Info = info;
            }
        }
    }
}
