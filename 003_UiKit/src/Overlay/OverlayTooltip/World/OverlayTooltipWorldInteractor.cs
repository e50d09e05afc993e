/*
 * Relays world-anchored tooltip requests as WorldStatus values on one stream for the presenter. It
 * hides the tooltip when the launched tour reports that nothing is happening.
 */
using System;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Overlay.OverlayTooltip.World
{
	public class OverlayTooltipWorldInteractor : IOverlayTooltipWorldInteractor
	{
		public OverlayTooltipWorldInteractor(GetLaunchedTour getLaunchedTour)
		{
			getLaunchedTour.Observe()
			               .Subscribe(HandleTourStatus);
		}
		/// <summary>
		/// A plain Subject, so statuses emitted before the presenter subscribes are not replayed.
		/// </summary>
		private readonly Subject<WorldStatus> statusWorld = new Subject<WorldStatus>();

		private void HandleTourStatus(TourLaunchStatus status)
		{
			if(status is TourLaunchStatus.NothingIsHappening)
			{
				// Null text makes the presenter clear whatever tooltip is shown.
				HideWorldTooltip(null);
			}
		}
		
		public void HideWorldTooltip(string text)
		{
			statusWorld.OnNext(new WorldStatus(text));
		}

		public void ShowWorldTooltip(string text, Vector3 position, Vector3 normal)
		{
			statusWorld.OnNext(new WorldStatus(text, position, normal));
		}

		public IObservable<WorldStatus> TooltipWorldAsObservable()
		{
			return statusWorld;
		}
	}

	public class WorldStatus
	{
		public readonly string Text;
		public readonly bool IsShow;
		public readonly Vector3 Position;
		public readonly Vector3 Normal;
		/// <summary>
		/// Show status with the world anchor position and surface normal.
		/// </summary>
		public WorldStatus(string text, Vector3 position, Vector3 normal)
		{
			Text = text;
			IsShow = true;
			Position = position;
			Normal = normal;
		}
		/// <summary>
		/// Hide status. The position and normal are zeroed and only Text is compared.
		/// </summary>
		public WorldStatus(string text)
		{
			Text = text;
			IsShow = false;
			Position = Vector3.zero;
			Normal = Vector3.zero;
		}
	}
}
