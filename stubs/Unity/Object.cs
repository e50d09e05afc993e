// Stand-in for Unity's Object (UnityEngine): names, Instantiate (tree clone), Destroy, FindObjectsOfType, destroyed-object null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null)
            {
                return (a is null || a.destroyed) && (b is null || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                EngineLoop.QueueDestroy(obj, t);
            }
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            EngineLoop.liveObjects.ToArray()
                .Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        private static T Clone<T>(T original, Transform parent, bool worldStays) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // An original that is not a GameObject or a component, such as a ScriptableObject,
                // gets a shallow field-by-field copy that shares its lists and referenced objects,
                // unlike Unity, which copies only its serialized data into a new object.
                var copy = (T)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(go, map);
            clone.name = go.name + "(Clone)";
            if (parent == null || worldStays)
            {
                clone.transform.localPosition = go.transform.position;
                clone.transform.localRotation = go.transform.rotation;
            }
            clone.transform.SetParentNoActivation(parent, worldStays);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)pair.Value).enabled = b.enabled;
                    }
                }
            }
            EngineLoop.MakeLive(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject go, Dictionary<object, object> map)
        {
            var clone = new GameObject(go.name, true) { activeSelf = go.activeSelf, layer = go.layer };
            map[go] = clone;
            var src = go.transform;
            var dst = go.transform is RectTransform ? clone.MakeRectTransform() : clone.transform;
            dst.CopyLocal(src);
            map[src] = dst;
            foreach (var c in go.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                map[c] = clone.AddComponentInternal(c.GetType(), false);
            }
            foreach (Transform child in src)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentNoActivation(dst, false);
            }
            return clone;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                 && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // UnityEvent fields are skipped, so the clone keeps whatever event its own
                    // constructor made and no persistent listeners carry over, unlike Unity, which
                    // copies serialized UnityEvents along with their listeners.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            var type = v?.GetType();
            if (v == null || v is string || type.IsValueType || v is Events.UnityEventBase)
            {
                return v;
            }
            if (map.TryGetValue(v, out var done) || v is Object)
            {
                return done ?? v;
            }
            if (v is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = arr;
                for (var i = 0; i < a.Length; i++)
                {
                    arr.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (var e in (IList)v)
                {
                    list.Add(CopyValue(e, map));
                }
                return list;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly)
            {
                return v;
            }
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            map[v] = copy;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(v), map));
                }
            }
            return copy;
        }
    }

    public class ScriptableObject : Object;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped here; Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type type)
        {
            m_Type0 = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) => this.order = order;

        public int order { get; }
    }
}
