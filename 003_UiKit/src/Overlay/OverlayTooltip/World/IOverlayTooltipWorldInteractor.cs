/*
 * Shows a world-space tooltip with text at a position and surface normal, hides it by text, and
 * observes its WorldStatus.
 */
using System;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Overlay.OverlayTooltip.World
{
    public interface IOverlayTooltipWorldInteractor : IInteractor
    {
        void HideWorldTooltip(string text);
        void ShowWorldTooltip(string text, Vector3 position, Vector3 normal);
        IObservable<WorldStatus> TooltipWorldAsObservable();
    }
}
