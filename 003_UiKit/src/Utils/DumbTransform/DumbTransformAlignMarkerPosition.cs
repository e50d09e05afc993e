using UnityEngine;

namespace UiKit.Utils.DumbTransform
{
    /// <summary>
    /// Scene marker: the transform whose position things align to.
    /// </summary>
    public class DumbTransformAlignMarkerPosition : MonoBehaviour
    {
    }
}
