using UnityEngine;
using UnityEngine.InputSystem;

namespace UiKit.Utils
{
    public static class ReadInputAction
    {
        /// <summary>
        /// The action's current value; an unset reference reads as zero.
        /// </summary>
        public static Vector2 ReadVector2Value(this InputActionReference reference)
        {
            if (reference == null || reference.action == null)
            {
                return Vector2.zero;
            }
            return reference.action.ReadValue<Vector2>();
        }
    }
}
