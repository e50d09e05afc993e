/*
 * Shows or hides the screen-space tooltip by text and observes its UIStatus.
 */
using System;
using UiKit.Base;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    public interface IOverlayTooltipUIInteractor : IInteractor
    {
        void ShowUITooltip(string text);
        void HideUITooltip(string text);
        IObservable<UIStatus> TooltipUIAsObservable();
    }
}
