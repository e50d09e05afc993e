using UnityEngine;

namespace UiKit.Utils
{
    /// <summary>
    /// Scene marker that hands out the TV camera, the VR camera and the point between the eyes.
    /// </summary>
    public class CameraMarker : MonoBehaviour
    {
        [SerializeField] private Camera tvCamera;
        [SerializeField] private Camera vrCamera;
        [SerializeField] private Transform centralEyePosition;

        public Camera Camera => tvCamera;

        public Camera VRCamera => vrCamera;

        /// <summary>
        /// Falls back to the TV camera's transform when no eye point is set.
        /// </summary>
        public Transform CentralEyePosition => centralEyePosition != null ? centralEyePosition : tvCamera.transform;
    }
}
