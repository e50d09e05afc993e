using UiKit.Base;
using UnityEngine;

namespace UiKit.WorldHighlighting
{
    public abstract class WorldHighlightingIntent : IIntent
    {
        /// <summary>
        /// The object the world pointer hits, with the hit point and normal; null for none.
        /// </summary>
        public class ChangeHighlighting : WorldHighlightingIntent
        {
            public readonly GameObject Object;
            public readonly Vector3 Position;
            public readonly Vector3 Normal;

            public ChangeHighlighting(GameObject obj, Vector3 position, Vector3 normal)
            {
                Object = obj;
                Position = position;
                Normal = normal;
            }
        }
    }
}
