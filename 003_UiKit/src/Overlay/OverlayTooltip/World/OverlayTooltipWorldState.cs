/*
 * Immutable world tooltip state: text plus a world position and normal.
 */
using UiKit.Base;
using UnityEngine;

namespace UiKit.Overlay.OverlayTooltip.World
{
	public class OverlayTooltipWorldState : IState
	{
		public readonly string TextWorld;
		public readonly Vector3 PositionWorld;
		public readonly Vector3 Normal;
		private OverlayTooltipWorldState(string textWorld, Vector3 positionWorld, Vector3 normal)
		{
			TextWorld = textWorld;
			PositionWorld = positionWorld;
			Normal = normal;
		}

		public static OverlayTooltipWorldState ChangeStateWorld(string textWorld, Vector3 position, Vector3 normal)
		{
			return new OverlayTooltipWorldState(textWorld, position, normal);
		}
		public static OverlayTooltipWorldState CreateEmptyState()
		{
			// Null text with zero vectors represents a hidden tooltip.
			return new OverlayTooltipWorldState(null, Vector3.zero, Vector3.zero);
		}
	}
}
