using System;
using System.Collections.Generic;
using Core.TourModules.OverlayModule;
using UniRx;

namespace UiKit.Overlay
{
    /// <summary>
    /// Receives the playing tour's overlays from the overlay module; null when the tour has none.
    /// </summary>
    public class OverlayController : IOverlayController
    {
        private readonly BehaviorSubject<Dictionary<string, Core.TourModules.OverlayModule.Overlay>> overlays =
            new BehaviorSubject<Dictionary<string, Core.TourModules.OverlayModule.Overlay>>(null);

        public void ChangeOverlay(Dictionary<string, Core.TourModules.OverlayModule.Overlay> overlays)
        {
            this.overlays.OnNext(overlays);
        }

        public IObservable<Dictionary<string, Core.TourModules.OverlayModule.Overlay>> OverlaysAsObservable() => overlays;
    }
}
