// Stand-in for Unity's cameras, canvases, renderers, meshes, materials, audio and physics (UnityEngine): value holders; Physics.Raycast hits MeshColliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var t = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((2f * position.x / pixelWidth - 1f) * t * aspect, (2f * position.y / pixelHeight - 1f) * t, 1f);
            var rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var t = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var z = local.z == 0f ? 1e-6f : local.z;
            return new Vector3((local.x / (z * t * aspect) + 1f) * 0.5f * pixelWidth, (local.y / (z * t) + 1f) * 0.5f * pixelHeight, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        private Material instance;

        public Material sharedMaterial { get; set; }

        public Material material
        {
            get => instance ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
            set
            {
                instance = value;
                sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer;

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which recomputes the mesh normals from its
        /// triangles; Raycast below works out face normals itself.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }


    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id))
                {
                    ids[name] = id = ids.Count + 1;
                }
                return id;
            }
        }

        /// <summary>
        /// Always gives a new shader with that name, even for a name that matches no shader, where
        /// Unity returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();

        internal Material()
        {
        }

        public Material(Shader shader) => this.shader = shader;

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
            values = new Dictionary<int, object>(source.values);
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Sprite : Object;

    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data) => this.data = data;

        public string text => new System.IO.StreamReader(new System.IO.MemoryStream(data)).ReadToEnd();
        public override string ToString() => text;
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }

    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        /// <summary>
        /// Interpolates linearly between neighbouring keys sorted by time, unlike Unity, which
        /// follows each key's tangents; times before the first key or after the last give that
        /// key's value.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            var k = keys.OrderBy(x => x.time).ToArray();
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            for (var i = 1; i < k.Length; i++)
            {
                if (time <= k[i].time)
                {
                    return Mathf.Lerp(k[i - 1].value, k[i].value, Mathf.InverseLerp(k[i - 1].time, k[i].time, time));
                }
            }
            return k[k.Length - 1].value;
        }
    }

    [Serializable]
    public class Gradient;

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the six built-in names are known, so a layer name defined in project settings gives
        /// -1 here, where Unity would give its index.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }

        /// <summary>
        /// Only enabled MeshColliders with a mesh are tested, unlike Unity, which hits every
        /// collider type. Each triangle counts from both sides, and the normal is flipped to face
        /// the ray, while Unity's mesh raycasts skip backfaces by default. Results are sorted
        /// nearest first, an order Unity does not promise.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<MeshCollider>())
            {
                if (!c.enabled || c.sharedMesh == null || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                var v = c.sharedMesh.vertices.Select(c.transform.TransformPoint).ToArray();
                var tris = c.sharedMesh.triangles;
                RaycastHit? best = null;
                for (var i = 0; i + 2 < tris.Length; i += 3)
                {
                    if (Intersect(ray, v[tris[i]], v[tris[i + 1]], v[tris[i + 2]], out var d) && d <= maxDistance
                        && (best == null || d < best.Value.distance))
                    {
                        var n = Vector3.Cross(v[tris[i + 1]] - v[tris[i]], v[tris[i + 2]] - v[tris[i]]).normalized;
                        best = new RaycastHit
                        {
                            point = ray.GetPoint(d), distance = d, collider = c,
                            normal = Vector3.Dot(n, ray.direction) > 0 ? -n : n
                        };
                    }
                }
                if (best.HasValue)
                {
                    hits.Add(best.Value);
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
        {
            distance = 0f;
            var e1 = b - a;
            var e2 = c - a;
            var p = Vector3.Cross(ray.direction, e2);
            var det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f)
            {
                return false;
            }
            var inv = 1f / det;
            var s = ray.origin - a;
            var u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f)
            {
                return false;
            }
            var q = Vector3.Cross(s, e1);
            var w = Vector3.Dot(ray.direction, q) * inv;
            if (w < 0f || u + w > 1f)
            {
                return false;
            }
            distance = Vector3.Dot(e2, q) * inv;
            return distance >= 0f;
        }
    }
}
