using System.Collections.Generic;
using UiKit.Base;

namespace UiKit.Overlay
{
    /// <summary>
    /// Immutable; the overlays of the current point, in the language given; hidden when Show is
    /// false.
    /// </summary>
    public class OverlayState : IState
    {
        public readonly List<Core.TourModules.OverlayModule.Overlay> Overlays;
        public readonly bool Show;
        public readonly string Lang;

        public OverlayState(List<Core.TourModules.OverlayModule.Overlay> overlays, bool show, string lang)
        {
            Overlays = overlays;
            Show = show;
            Lang = lang;
        }
    }
}
