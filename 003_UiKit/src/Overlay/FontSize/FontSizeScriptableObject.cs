/*
 * Asset that maps a size through an editable curve to a scaled value.
 */
using UnityEngine;

namespace UiKit.Overlay.FontSize
{
    [CreateAssetMenu(fileName = "FontSizeScriptableObject", menuName = "Custom/FontSizeScriptableObject", order = 1)]
    public class FontSizeScriptableObject : ScriptableObject
    {
        public AnimationCurve curve;
        
        public float Get(float size)
        {
            // The curve's value at size, multiplied by 0.56.
            return 0.56f * curve.Evaluate(size);
        }
    }
}
