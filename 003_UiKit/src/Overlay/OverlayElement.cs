/*
 * Builds one overlay's mesh from its data, then turns pointer events into highlighting, tooltips
 * and click intents. SetInfo must run first, because Click, the tooltip handlers and OnDestroy all
 * read the overlay and the Tooltip it stores. Mouse events call SetActiveColorTV and the UI
 * tooltip presenter. Pointer events call SetActiveColorVR and the world tooltip presenter with the
 * hit point and normal. A click sends the overlay's actions and its centre to OverlayPresenter.
 */
using System.Linq;
using UiKit.Highlighting;
using UiKit.Overlay.Ellipse;
using UiKit.Overlay.Mesh;
using UiKit.Overlay.OverlayTooltip.UI;
using UiKit.Overlay.OverlayTooltip.World;
using UiKit.Utils;
using UiKit.WorldHighlighting;
using UnityEngine;
using Zenject;

namespace UiKit.Overlay
{
    /// <summary>
    /// One overlay in the scene: a polygon, or an ellipse with a clickable area inside; the pointer
    /// on it lights it and shows its tooltip, a click sends its actions.
    /// </summary>
    public class OverlayElement : MonoBehaviour, IOverlayElement, IHighlightingObject, IWorldHighlightingObject
    {
        private const string EllipseType = "ellipse";
        /// <summary>
        /// Line width passed to UpdateEllipse for every ellipse; the overlay data sets only the
        /// radius.
        /// </summary>
        private const float EllipseWidth = 0.05f;

        [SerializeField] private PointMesh pointMesh;
        [SerializeField] private EllipseLine ellipse;
        [SerializeField] private MeshCollider meshCollider;

        [Inject] private CameraMarker cameraMarker;
        [Inject] private OverlayPresenter overlayPresenter;
        [Inject] private OverlayTooltipUIPresenter overlayTooltipUIPresenter;
        [Inject] private OverlayTooltipWorldPresenter overlayTooltipWorldPresenter;

        private Core.TourModules.OverlayModule.Overlay overlay;
        private Vector3 center;

        public GameObject GameObject => gameObject;

        public string Tooltip { get; private set; }

        public Collider Collider => meshCollider;

        /// <summary>
        /// Polygon coordinates are in the scene; an ellipse is drawn round its position, facing the
        /// camera.
        /// </summary>
        public void SetInfo(Core.TourModules.OverlayModule.Overlay overlay, string lang)
        {
            this.overlay = overlay;
            // A null language becomes an empty string before the lookup.
            Tooltip = overlay.TooltipIn(lang ?? string.Empty);
            name = "Overlay " + overlay.Id;

            if (overlay.Type == EllipseType)
            {
                transform.position = overlay.Position;
                // Points the element's forward axis from the camera towards the overlay, so the
                // flat ellipse faces the viewer; this is set only when SetInfo runs.
                transform.rotation = Quaternion.LookRotation(overlay.Position - cameraMarker.Camera.transform.position);
                // A missing colour falls back to opaque white.
                var color = overlay.Color ?? new Color(1f, 1f, 1f, 1f);
                pointMesh.CreateMesh(ellipse.UpdateEllipse(overlay.Radius, EllipseWidth, color));
                center = overlay.Position;
            }
            else
            {
                pointMesh.CreateMesh(overlay.Coords, overlay.Color, overlay.ActiveColor);
                // The centre is the plain average of the polygon's vertices; for example, (0,0,0),
                // (2,0,0), (2,0,2) and (0,0,2) average to (1,0,1). A click on an overlay with no
                // actions walks to this point.
                center = overlay.Coords.Aggregate(Vector3.zero, (sum, point) => sum + point) / overlay.Coords.Length;
            }
        }

        public void Click()
        {
            overlayPresenter.Dispatch(new OverlayIntent.Click(overlay.Actions, center));
        }

        public void OnMouseEnter()
        {
            pointMesh.SetActiveColorTV(true);
            if (!string.IsNullOrEmpty(Tooltip))
            {
                overlayTooltipUIPresenter.Dispatch(new OverlayTooltipUIIntent.ShowUITooltip(Tooltip));
            }
        }

        public void OnMouseStay()
        {
        }

        public void OnMouseExit()
        {
            pointMesh.SetActiveColorTV(false);
            overlayTooltipUIPresenter.Dispatch(new OverlayTooltipUIIntent.HideUITooltip(Tooltip));
        }

        public void OnPointerEnter(Vector3 position, Vector3 normal)
        {
            pointMesh.SetActiveColorVR(true);
            // Entering also shows the tooltip at the first hit point, without waiting for a stay
            // event.
            OnPointerStay(position, normal);
        }

        public void OnPointerStay(Vector3 position, Vector3 normal)
        {
            if (!string.IsNullOrEmpty(Tooltip))
            {
                overlayTooltipWorldPresenter.Dispatch(new OverlayTooltipWorldIntent.ShowWorldTooltip(Tooltip, position, normal));
            }
        }

        public void OnPointerExit()
        {
            pointMesh.SetActiveColorVR(false);
            overlayTooltipWorldPresenter.Dispatch(new OverlayTooltipWorldIntent.HideWorldTooltip(Tooltip));
        }

        /// <summary>
        /// A removed element takes its tooltips with it.
        /// </summary>
        private void OnDestroy()
        {
            // Nothing is sent for an element without a tooltip, since no tooltip was ever shown
            // for it.
            if (overlayTooltipUIPresenter != null && !string.IsNullOrEmpty(Tooltip))
            {
                overlayTooltipUIPresenter.Dispatch(new OverlayTooltipUIIntent.HideUITooltip(Tooltip));
                overlayTooltipWorldPresenter.Dispatch(new OverlayTooltipWorldIntent.HideWorldTooltip(Tooltip));
            }
        }
    }
}
