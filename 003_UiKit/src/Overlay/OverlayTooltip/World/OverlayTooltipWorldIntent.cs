using UiKit.Base;
using UnityEngine;

namespace UiKit.Overlay.OverlayTooltip.World
{
    /// <summary>
    /// Intents for the tooltip anchored in the scene; Text on a hide lets the presenter ignore
    /// hides for a tooltip no longer shown.
    /// </summary>
    public abstract class OverlayTooltipWorldIntent : IIntent
    {
        public class ShowWorldTooltip : OverlayTooltipWorldIntent
        {
            public readonly string Text;
            public readonly Vector3 Position;
            public readonly Vector3 Normal;

            public ShowWorldTooltip(string text, Vector3 position, Vector3 normal)
            {
                Text = text;
                Position = position;
                Normal = normal;
            }
        }

        public class HideWorldTooltip : OverlayTooltipWorldIntent
        {
            public readonly string Text;

            public HideWorldTooltip(string text)
            {
                Text = text;
            }
        }
    }
}
