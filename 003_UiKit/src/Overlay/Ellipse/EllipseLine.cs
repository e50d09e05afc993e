/*
 * Draws an ellipse in the local XY plane with a LineRenderer and returns the points it set.
 */
using UnityEngine;

namespace UiKit.Overlay.Ellipse
{
    [RequireComponent(typeof(LineRenderer))]
    public class EllipseLine : MonoBehaviour
    {
        [SerializeField] private Vector2 radius = new Vector2(1, 1);
        [SerializeField] private float width = 1f;
        [SerializeField] private int resolution = 500;

        [SerializeField] private Color color;

        private LineRenderer self_lineRenderer;

        /// <summary>
        /// Stores the new radius, width and colour, then redraws.
        /// </summary>
        public Vector3[] UpdateEllipse(Vector2 setRadius, float setWidth, Color setColor)
        {
            radius = setRadius;
            width = setWidth;
            color = setColor;
            
            return UpdateEllipse();
        }

        private Vector3[] UpdateEllipse()
        {
            if(self_lineRenderer == null)
            {
                self_lineRenderer = GetComponent<LineRenderer>();
            }

            self_lineRenderer.startWidth = width;
            self_lineRenderer.endWidth = width;
            self_lineRenderer.material.color = color;
            // Uses resolution + 3 points: the first and last are both at angle 0, and the loop
            // fills the rest.
            self_lineRenderer.positionCount = resolution + 3;

            var points = new Vector3[resolution + 3];
            points[0] = GetPosition(0);
            points[resolution + 2] = GetPosition(0);
            for (int currentEllipseStep = 1; currentEllipseStep <= resolution + 1; currentEllipseStep++)
            {
                // Step k gives angle k/resolution·2π. With resolution 4, the seven angles are 0,
                // π/2, π, 3π/2, 2π, 5π/2 and 0, so the stroke passes its start point more than
                // once.
                points[currentEllipseStep] = GetPosition((float)currentEllipseStep / resolution  * 2 * Mathf.PI);
            }
            self_lineRenderer.SetPositions(points);

            return points;
        }
        
        private Vector3 GetPosition(float angle)
        {
            // Scales cosine by the x radius and sine by the y radius. Radius (2,1) at angle π/2
            // gives (0,1,0).
            return new Vector3(
                radius.x * Mathf.Cos(angle),
                radius.y * Mathf.Sin(angle),
                0f);
        }
    }
}
