using UnityEngine;

namespace UiKit.WorldHighlighting
{
    /// <summary>
    /// The object under the world pointer with the hit point and the surface normal; a null
    /// GameObject means none.
    /// </summary>
    public class HighlightingObject
    {
        public readonly GameObject GameObject;
        public readonly Vector3 Position;
        public readonly Vector3 Normal;

        public HighlightingObject(GameObject gameObject, Vector3 position, Vector3 normal)
        {
            GameObject = gameObject;
            Position = position;
            Normal = normal;
        }
    }
}
