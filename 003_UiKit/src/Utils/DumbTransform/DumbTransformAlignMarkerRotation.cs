using UnityEngine;

namespace UiKit.Utils.DumbTransform
{
    /// <summary>
    /// Scene marker: the transform whose rotation things align to.
    /// </summary>
    public class DumbTransformAlignMarkerRotation : MonoBehaviour
    {
    }
}
