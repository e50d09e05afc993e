using UnityEngine;

namespace UiKit.Utils
{
    public static class RaycastHitUI
    {
        /// <summary>
        /// Where the ray meets the plane through planePos facing planeRot's forward; a ray
        /// parallel to the plane gives planePos.
        /// </summary>
        public static Vector3 HitPoint(Vector3 planePos, Quaternion planeRot, Ray ray)
        {
            var normal = planeRot * Vector3.forward;
            var denominator = Vector3.Dot(normal, ray.direction);
            if (Mathf.Abs(denominator) < 1e-6f)
            {
                return planePos;
            }
            var distance = Vector3.Dot(planePos - ray.origin, normal) / denominator;
            return ray.origin + ray.direction * distance;
        }
    }
}
