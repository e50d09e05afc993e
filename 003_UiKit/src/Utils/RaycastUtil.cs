using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UiKit.Utils
{
    /// <summary>
    /// Raycasts from a screen position into screen-space UI, world-space UI and the scene's
    /// colliders; each gives the nearest hit or null.
    /// </summary>
    public static class RaycastUtil
    {
        private const float MaxDistance = 1000f;

        public static RaycastResult? RaycastScreenspaceUI(Vector2 position)
        {
            return RaycastCanvases(position, false);
        }

        public static RaycastResult? RaycastUI(Vector2 position)
        {
            return RaycastCanvases(position, true);
        }

        public static RaycastHit? RaycastWorld(Camera camera, Vector2 position)
        {
            if (camera == null)
            {
                return null;
            }
            if (Physics.Raycast(camera.ScreenPointToRay(position), out var hit, MaxDistance))
            {
                return hit;
            }
            return null;
        }

        /// <summary>
        /// The event system's results come nearest first; the first one on a canvas of the asked
        /// kind wins.
        /// </summary>
        private static RaycastResult? RaycastCanvases(Vector2 position, bool worldSpace)
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return null;
            }
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = position }, results);
            foreach (var result in results)
            {
                var canvas = result.gameObject.GetComponentInParent<Canvas>();
                if (canvas != null && (canvas.renderMode == RenderMode.WorldSpace) == worldSpace)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
