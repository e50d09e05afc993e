/*
 * Intents that ask the screen-space tooltip to show or hide a given text.
 */
using UiKit.Base;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    public abstract class OverlayTooltipUIIntent : IIntent
    {
        public class ShowUITooltip : OverlayTooltipUIIntent
        {
            public readonly string Text;
            public ShowUITooltip(string text)
            {
                Text = text;
            }
        }
        
        public class HideUITooltip : OverlayTooltipUIIntent
        {
            /// <summary>
            /// Carries text so the presenter can ignore a hide meant for a tooltip that is no
            /// longer shown.
            /// </summary>
            public readonly string Text;
            public HideUITooltip(string text)
            {
                Text = text;
            }
        }
    }
}
