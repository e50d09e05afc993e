/*
 * Relays tooltip show and hide requests as UIStatus values on one stream for the presenter. It
 * also hides the tooltip whenever the launched tour reports that nothing is happening.
 */
using System;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    public class OverlayTooltipUIInteractor : IOverlayTooltipUIInteractor
    {
        /// <summary>
        /// A plain Subject, so a subscriber sees only statuses emitted after it subscribes.
        /// </summary>
        private readonly Subject<UIStatus> statusUI = new Subject<UIStatus>();

        public OverlayTooltipUIInteractor(GetLaunchedTour getLaunchedTour)
        {
            getLaunchedTour.Observe()
                           .Subscribe(HandleTourStatus);
        }
        
        private void HandleTourStatus(TourLaunchStatus status)
        {
            if(status is TourLaunchStatus.NothingIsHappening)
            {
                // Null text makes the presenter clear the tooltip whatever text it currently
                // holds.
                HideUITooltip(null);
            }
        }

        public void ShowUITooltip(string text)
        {
            statusUI.OnNext(new UIStatus(text, true));
        }
        
        public void HideUITooltip(string text)
        {
            statusUI.OnNext(new UIStatus(text, false));
        }

        public IObservable<UIStatus> TooltipUIAsObservable()
        {
            return statusUI;
        }
    }
    
    /// <summary>
    /// Immutable status. IsShow false means hide, and Text picks which tooltip is meant.
    /// </summary>
    public class UIStatus
    {
        public readonly string Text;
        public readonly bool IsShow;
        public UIStatus(string text, bool isShow)
        {
            Text = text;
            IsShow = isShow;
        }
    }
}
