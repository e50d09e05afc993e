/*
 * Immutable tooltip state holding only the text to display.
 */
using UiKit.Base;

namespace UiKit.Overlay.OverlayTooltip.UI
{
	public class OverlayTooltipUIState : IState
	{
		public readonly string TextUI;
		private OverlayTooltipUIState(string textUI)
		{
			TextUI = textUI;
		}
		
		public static OverlayTooltipUIState ChangeUIState(string textUI)
		{
			return new OverlayTooltipUIState(textUI);
		}
		public static OverlayTooltipUIState CreateEmptyState()
		{
			// Null text stands for a hidden tooltip.
			return new OverlayTooltipUIState(null);
		}
	}
}
