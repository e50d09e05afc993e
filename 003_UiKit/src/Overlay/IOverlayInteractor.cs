/*
 * Overlay interactor contract that observes overlays keyed by string, a show flag, settings-change
 * signals and the overlay elements dictionary. It can reset the overlays or replace the elements
 * dictionary. ExecuteAction runs at a world position with a string index array, and ClickNoAction
 * takes only the position.
 */
using System;
using System.Collections.Generic;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Overlay
{
    public interface IOverlayInteractor : IInteractor
    {
        IObservable<Dictionary<string, Core.TourModules.OverlayModule.Overlay>>
            OverlaysAsObservable();

        IObservable<bool> ShowAsObservable();

        IObservable<Unit> ChangedSettingsAsObservable();
        
        IObservable<Dictionary<string, IOverlayElement>> ChangeOverlayElementsAsObservable();

        void ResetOverlays();

        void ExecuteAction(string[] index, Vector3 position);

        void ClickNoAction(Vector3 position);

        void ChangeOverlayElements(Dictionary<string, IOverlayElement> elements);
    }
}
