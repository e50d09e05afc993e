/*
 * Messages the minimap view sends to its presenter: pick the floor to show, pick the plan's size,
 * or click a point on the plan. Each message carries its one value in a readonly field set by its
 * constructor.
 */
using UiKit.Base;
using UnityEngine;

namespace UiKit.Minimap
{
    public abstract class MinimapIntent : IIntent
    {
        public class SetFloor : MinimapIntent
        {
            public readonly int Floor;

            public SetFloor(int floor)
            {
                Floor = floor;
            }
        }

        public class SetType : MinimapIntent
        {
            public readonly MinimapImageType Type;

            public SetType(MinimapImageType type)
            {
                Type = type;
            }
        }

        /// <summary>
        /// A click on the shown floor's plan, from (0, 0) to (1, 1).
        /// </summary>
        public class Click : MinimapIntent
        {
            public readonly Vector2 Position;

            public Click(Vector2 position)
            {
                Position = position;
            }
        }
    }
}
