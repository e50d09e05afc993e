using System;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace UiKit.MinimapMarker.Input
{
    /// <summary>
    /// The map's click area: a click gives the pointer's place on the map, from (0, 0) at its
    /// lower left to (1, 1) at its upper right; clicks outside the map are dropped.
    /// </summary>
    public class MinimapInput : MonoBehaviour, IMinimapInput
    {
        [SerializeField] private RectTransform area;
        [SerializeField] private InputActionReference pointerPosition;

        private readonly Subject<Vector2> click = new Subject<Vector2>();

        public IObservable<Vector2> Click => click;

        /// <summary>
        /// Called by the map's button.
        /// </summary>
        public void ClickMap()
        {
            var rect = area.rect;
            var local = pointerPosition.ReadVector2Value() - (Vector2)area.position;
            var onMap = new Vector2((local.x - rect.x) / rect.width, (local.y - rect.y) / rect.height);
            if (onMap.x >= 0 && onMap.x <= 1 && onMap.y >= 0 && onMap.y <= 1)
            {
                click.OnNext(onMap);
            }
        }
    }
}
