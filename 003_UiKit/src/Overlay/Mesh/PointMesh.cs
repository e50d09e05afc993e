/*
 * Builds a polygon mesh from a list of vertices and shares it between every assigned MeshFilter
 * and the collider. Optional TV and VR renderers show the polygon in a normal or an active colour,
 * and they are hidden when no colours are given. Click behaviour can be added to or removed from
 * the collider's GameObject. Faces default to a triangle fan, and a two-point input is widened
 * into a thin quad.
 */
using UiKit.Reticle;
using UnityEngine;

namespace UiKit.Overlay.Mesh
{
    public class PointMesh : MonoBehaviour
    {
        [SerializeField] private MeshFilter[] meshFilters;
        [SerializeField] private MeshCollider meshCollider;
        [SerializeField] private MeshRenderer tvRenderer;
        [SerializeField] private MeshRenderer vrRenderer;

        /// <summary>
        /// Both colours are set only by CreateMesh when it is given colours. Before that,
        /// SetActiveColor* applies Color's default, which is transparent black.
        /// </summary>
        private Color usualColor;
        private Color activeColor;

        public void SetActiveColorTV(bool active)
        {
            if(tvRenderer == null)
            {
                return;
            }
            tvRenderer.material.color = active ? activeColor : usualColor;
        }

        public void SetActiveColorVR(bool active)
        {
            if(vrRenderer == null)
            {
                return;
            }
            vrRenderer.material.color = active ? activeColor : usualColor;
        }

        /// <summary>
        /// When faces is null, a fan is built from coords. The same Mesh instance goes to every
        /// filter and to the collider.
        /// </summary>
        public void CreateMesh(Vector3[] coords, Color? usualColor, Color? activeColor, int[] faces = null)
        {
            if(faces == null)
            {
                faces = CreateFaces(coords);
            }

            var mesh = new UnityEngine.Mesh();
            mesh.vertices = coords;
            mesh.triangles = faces;
            // Normals follow the winding of the triangles.
            mesh.RecalculateNormals();

            foreach(var meshFilter in meshFilters)
            {
                meshFilter.mesh = mesh;
            }

            // Called before the collider update. Passing null for either colour hides both
            // renderers.
            SetColor(usualColor, activeColor);

            meshCollider.sharedMesh = mesh;
        }

        /// <summary>
        /// GetComponent returns one matching component, so only the first IReticleChangeClick on
        /// the collider's object is destroyed.
        /// </summary>
        public void RemoveChangeClick()
        {
            var clickHandler = this.meshCollider.gameObject.GetComponent<IReticleChangeClick>();
            if(clickHandler != null)
            {
                var mono = clickHandler as MonoBehaviour;
                if(mono != null)
                {
                    Destroy(mono);
                }
            }
        }
        
        public void AddComponentToMesh(System.Type type)
        {
            this.meshCollider.gameObject.AddComponent(type);
        }
        
        private void SetColor(Color? usualColor, Color? activeColor)
        {
            // Both colours are needed to show the renderers. After a colour change the renderers
            // start in the normal colour.
            if(usualColor.HasValue && activeColor.HasValue)
            {
                this.activeColor = activeColor.Value;
                this.usualColor = usualColor.Value;
                if(tvRenderer != null)
                {
                    tvRenderer.gameObject.SetActive(true);
                    SetActiveColorTV(false);
                }
                
                if(vrRenderer != null)
                {
                    vrRenderer.gameObject.SetActive(true);
                    SetActiveColorVR(false);
                }
            }
            else
            {
                if(tvRenderer != null)
                {
                    tvRenderer.gameObject.SetActive(false);
                }
                
                if(vrRenderer != null)
                {
                    vrRenderer.gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Called with no colours, so the coloured renderers are hidden and only the filters and
        /// collider get the mesh.
        /// </summary>
        public void CreateMesh(Vector3[] coords)
        {
            // A segment becomes a quad 0.4 wide along x. For (0,0,0) and (0,1,0) the corners are
            // (-0.2,0,0), (0.2,0,0), (0.2,1,0) and (-0.2,1,0).
            if(coords.Length == 2)
            {
                var increment = 0.2f;
                coords = new[]
                         {
                             coords[0] + increment * Vector3.left,
                             coords[0] + increment * Vector3.right,
                             coords[1] + increment * Vector3.right,
                             coords[1] + increment * Vector3.left
                         };
            }

            CreateMesh(coords, null, null);
        }
        
        /// <summary>
        /// Fans triangles out from vertex 0. Four points give (0,1,2) and (0,2,3), and fewer than
        /// three points give an empty array.
        /// </summary>
        private int[] CreateFaces(Vector3[] coords)
        {
            var faces = new int[System.Math.Max(coords.Length - 2, 0) * 3];

            for(int i = 2; i < coords.Length; i++)
            {
                faces[3 * (i - 2)] = 0;
                faces[3 * (i - 2) + 1] = i - 1;
                faces[3 * (i - 2) + 2] = i;
            }

            return faces;
        }

        /// <summary>
        /// Keeps each triangle's first index and swaps the other two, so (0,1,2) becomes (0,2,1),
        /// which flips the winding.
        /// </summary>
        private int[] GetReverseFaces(int[] faces)
        {
            var reverseFaces = new int[faces.Length];

            for(int i = 0; i < faces.Length; i++)
            {
                switch (i % 3)
                {
                    case 0:
                        reverseFaces[i] = faces[i];
                        break;
                    case 1:
                        reverseFaces[i] = faces[i + 1];
                        break;
                    case 2:
                        reverseFaces[i] = faces[i - 1];
                        break;
                }
            }

            return reverseFaces;
        }
    }
}
