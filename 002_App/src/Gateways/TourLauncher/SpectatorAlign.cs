/*
 * Pins this object to its parent's origin and orientation every frame. Its very early execution
 * order makes it run before scripts with the default order.
 */
using UnityEngine;

namespace App.Gateways.TourLauncher
{
    [DefaultExecutionOrder(-15_999)]
    public class SpectatorAlign : MonoBehaviour
    {
        private void Update()
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        } 
    }
}
