/*
 * Click events a badge can publish: the base carries the badge id and each nested subclass marks
 * one kind of action, some with extra data for whoever handles it.
 */
using System.Collections.Generic;
using Domain.Entities;
using UnityEngine;

namespace UiKit.BadgesComponents
{
	public class BadgeViewTypeClick
	{
		public readonly int Id;

		public BadgeViewTypeClick(int id)
		{
			Id = id;
		}

		public class EstateClick : BadgeViewTypeClick
		{
			public readonly string Title;

			public EstateClick(int id, string title) : base(id)
			{
				Title = title;
			}
		}
		
		/// <summary>
		/// Takes its id from the badge itself, so the id and the carried badge always agree.
		/// </summary>
		public class LaunchTour : BadgeViewTypeClick
		{
			public readonly TourBadge TourBadge;

			public LaunchTour(TourBadge tourBadge) : base(tourBadge.Id)
			{
				TourBadge = tourBadge;
			}
		}

		public class DownloadTour : BadgeViewTypeClick
		{
			public DownloadTour(int id) : base(id)
			{
			}
		}
		
		public class DeleteTour : BadgeViewTypeClick
		{
			public DeleteTour(int id) : base(id)
			{
			}
		}
		
		public class CancelAndDeleteTour : BadgeViewTypeClick
		{
			public CancelAndDeleteTour(int id) : base(id)
			{
			}
		}
		
		public class PauseTour : BadgeViewTypeClick
		{
			public PauseTour(int id) : base(id)
			{
			}
		}
		
		public class ResumeTour : BadgeViewTypeClick
		{
			public ResumeTour(int id) : base(id)
			{
			}
		}
		
		public class UpdateTour : BadgeViewTypeClick
		{
			public UpdateTour(int id) : base(id)
			{
			}
		}

		/// <summary>
		/// Options holds further click events to offer in the menu, and Position is where the menu
		/// was requested.
		/// </summary>
		public class OpenMenu : BadgeViewTypeClick
		{
			public readonly List<BadgeViewTypeClick> Options;
			public readonly Vector2 Position;
			
			public OpenMenu(int id, List<BadgeViewTypeClick> options, Vector2 position) : base(id)
			{
				Options = options;
				Position = position;
			}
		}

		public class CloseMenu : BadgeViewTypeClick
		{
			public CloseMenu(int id) : base(id)
			{
			}
		}
	}
}
