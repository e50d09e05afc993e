/*
 * Displays the world-anchored tooltip while subscribed to the presenter's state between Show and
 * Hide. Render fades the panel in or out only when visibility changes. It places the panel at the
 * state's world position on every render. It also chooses the side of the anchor from where that
 * point falls on screen.
 */
using System;
using Domain.Entities;
using UiKit.AnimationView;
using UiKit.Base;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Overlay.OverlayTooltip.World
{
	public class OverlayTooltipWorldView : BaseView
	{
		[SerializeField] private HasCanvasGroup parentWorld;
		[SerializeField] private RectTransform alignmentWorld;
		[SerializeField] private TMPro.TextMeshProUGUI textWorld;
		
		private readonly CompositeDisposable disposable = new CompositeDisposable();
		
		private bool showWorld;

		private AnimationViewController animationViewController = new AnimationViewController(0.1f);

		[Inject] private CameraMarker cameraMarker;
		[Inject] private OverlayTooltipWorldPresenter overlayTooltipWorldPresenter;

		public override void ClickClose()
		{
		}
		
		public override void Hide()
		{
			// Only stops listening. The panel's visibility and showWorld stay unchanged.
			Unsubscribe();
		}

		public override void Show()
		{
			Subscribe(overlayTooltipWorldPresenter.State);
		}
		
		protected void Subscribe(IObservable<OverlayTooltipWorldState> obs)
		{
			obs.Subscribe(Render)
			   .AddTo(disposable);
		}
		
		protected void Unsubscribe()
		{
			disposable.Clear();
		}
		
		private bool IsPointLeft(Vector3 screenPosition)
		{
			return screenPosition.x < cameraMarker.Camera.pixelWidth / 2;
		}
		
		private void SetLeft(RectTransform rect)
		{
			rect.pivot = Vector2.right;
			rect.anchoredPosition = new Vector2(-10, 10);
		}

		private void SetRight(RectTransform rect)
		{
			rect.pivot = Vector2.zero;
			rect.anchoredPosition = new Vector2(10, 10);
		}
		
		private void Render(OverlayTooltipWorldState state)
		{
			// A null state and empty text are handled the same way: hide if shown, otherwise do
			// nothing.
			if(state == null || string.IsNullOrEmpty(state.TextWorld))
			{
				if(showWorld)
				{
					animationViewController.CreateAnimationView(parentWorld,
					                                            false,
					                                            false);
					showWorld = false;
					
				}
			}
			else
			{
				if(!showWorld)
				{
					animationViewController.CreateAnimationView(parentWorld,
					                                            false,
					                                            true);
					showWorld = true;
				}
				
				// The side is chosen only when the text changes, so moving the same tooltip keeps
				// its side.
				if(textWorld.text != state.TextWorld)
				{
					// The anchor is projected to screen space. A point in the left half puts the
					// panel to its right, toward the centre.
					if(IsPointLeft(cameraMarker.Camera.WorldToScreenPoint(state.PositionWorld)))
					{
						SetRight(alignmentWorld);
					}
					else
					{
						SetLeft(alignmentWorld);
					}
					textWorld.text = state.TextWorld;
				}
				
				// Runs on every visible render, so a state with only a new position still moves
				// the panel.
				parentWorld.gameObject.transform.position = state.PositionWorld;
			}
		}
	}
}
