/*
 * Forwards a reticle click to the overlay element assigned in the Inspector.
 */
using UiKit.Reticle;
using UnityEngine;

namespace UiKit.Overlay.Action
{
    public class Overlay3dClick : MonoBehaviour, IReticleChangeClick
    {
        [SerializeField] private MonoBehaviour overlayElement;

        public void Click()
        {
            // The field is a MonoBehaviour, so the interface is checked at click time. A null
            // reference or another type makes the click do nothing.
            if(overlayElement is IOverlayElement element)
            {
                element.Click();
            }
        }
    }
}
