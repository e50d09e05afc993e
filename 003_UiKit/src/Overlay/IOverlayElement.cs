/*
 * Overlay element contract giving its GameObject, Collider and tooltip, a Click handler, and
 * SetInfo taking overlay data and a language.
 */
using UnityEngine;

namespace UiKit.Overlay
{
    public interface IOverlayElement
    {
        GameObject GameObject { get; }

        void SetInfo(Core.TourModules.OverlayModule.Overlay overlay, string lang);

        string Tooltip { get; }

        void Click();
        Collider Collider { get; }
    }
}
