using UnityEngine;

namespace App.VR
{
    /// <summary>
    /// Scene holder of the headset controllers' input; with no headset there is nothing to read.
    /// </summary>
    public class TourInputVR : MonoBehaviour
    {
    }
}
