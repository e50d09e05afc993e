/*
 * Pointer enter, stay and exit callbacks, where enter and stay receive the position and normal.
 */
using UnityEngine;

namespace UiKit.WorldHighlighting
{
    public interface IWorldHighlightingObject
    {
        void OnPointerEnter(Vector3 position, Vector3 normal);
        void OnPointerStay(Vector3 position, Vector3 normal);
        void OnPointerExit();
    }
}
