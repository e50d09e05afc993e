// Stand-in for Unity's Resources (UnityEngine): text assets from files, prefabs (GameObject templates) from JSON files, under <app>/Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        internal static void Reset() => templates.Clear();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                var file = Find(path, false) ?? Find(path, true);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var root = LoadTemplate(path);
                return root == null ? null : type == typeof(GameObject) ? root : root.GetComponent(type);
            }
            // These types get an empty new object named after the path even when no file exists,
            // where Unity returns null for a missing asset.
            if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Material))
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }

        /// <summary>
        /// Frees nothing and completes at once, while Unity unloads unused assets in the background
        /// and completes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        private static string Find(string path, bool json)
        {
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            var name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && (Path.GetExtension(f) == ".json") == json && Path.GetExtension(f) != ".meta");
        }

        internal static GameObject LoadTemplate(string path)
        {
            lock (templates)
            {
                if (templates.TryGetValue(path, out var cached))
                {
                    return cached;
                }
                var file = Find(path, true);
                if (file == null)
                {
                    return null;
                }
                var json = JObject.Parse(File.ReadAllText(file));
                var ids = new Dictionary<string, object>();
                var pending = new List<(object target, JObject fields)>();
                var root = Build(json, null, ids, pending);
                templates[path] = root;
                try
                {
                    foreach (var (target, fields) in pending)
                    {
                        Populate(target, fields, ids, path);
                    }
                }
                catch
                {
                    templates.Remove(path);
                    throw;
                }
                return root;
            }
        }

        private static GameObject Build(JObject node, Transform parent, Dictionary<string, object> ids, List<(object, JObject)> pending)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", true)
            {
                activeSelf = (bool?)node["active"] ?? true,
                layer = (int?)node["layer"] ?? 0
            };
            if ((bool?)node["rect"] == true)
            {
                go.MakeRectTransform();
            }
            go.transform.SetParentNoActivation(parent, false);
            if (node["id"] != null)
            {
                ids[(string)node["id"]] = go;
            }
            foreach (JObject c in node["components"] ?? new JArray())
            {
                var typeName = (string)c["type"];
                var type = FindType(typeName) ?? throw new InvalidOperationException("Prefab component type not found: " + typeName);
                var component = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(type) : go.AddComponentInternal(type);
                if (c["id"] != null)
                {
                    ids[(string)c["id"]] = component;
                }
                if (c["enabled"] != null && component is Behaviour b)
                {
                    b.enabled = (bool)c["enabled"];
                }
                if (c["fields"] is JObject fields)
                {
                    pending.Add((component, fields));
                }
            }
            foreach (JObject child in node["children"] ?? new JArray())
            {
                Build(child, go.transform, ids, pending);
            }
            return go;
        }

        private static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        private static void Populate(object target, JObject fields, Dictionary<string, object> ids, string path)
        {
            foreach (var p in fields.Properties())
            {
                var (field, prop) = FindMember(target.GetType(), p.Name);
                var type = field?.FieldType ?? prop?.PropertyType
                           ?? throw new InvalidOperationException($"Prefab {path}: no field {p.Name} on {target.GetType()}");
                var value = Convert(p.Value, type, ids, path);
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    prop.SetValue(target, value);
                }
            }
        }

        private static (FieldInfo, PropertyInfo) FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags) ?? t.GetField("<" + name + ">k__BackingField", flags);
                if (f != null)
                {
                    return (f, null);
                }
                var p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    return (null, p);
                }
            }
            return (null, null);
        }

        private static object Convert(JToken token, Type type, Dictionary<string, object> ids, string path)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if (token is JObject o && o["ref"] != null)
            {
                var id = (string)o["ref"];
                return ids.TryGetValue(id, out var found)
                    ? As(found, type) ?? throw new InvalidOperationException($"Prefab {path}: ref {id} is no {type}")
                    : throw new InvalidOperationException($"Prefab {path}: unknown ref {id}");
            }
            if (token is JObject pr && pr["prefab"] != null)
            {
                var template = LoadTemplate((string)pr["prefab"]) ?? throw new InvalidOperationException($"Prefab {path}: no prefab {pr["prefab"]}");
                return As(template, type);
            }
            if (token is JArray arr && (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = arr.Select(x => Convert(x, element, ids, path)).ToArray();
                if (type.IsArray)
                {
                    var a = Array.CreateInstance(element, items.Length);
                    Array.Copy(items, a, items.Length);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var i in items)
                {
                    list.Add(i);
                }
                return list;
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
            }
            if (type == typeof(InputSystem.InputActionReference))
            {
                return InputSystem.InputActionReference.Named((string)token);
            }
            if (type == typeof(Color) && token is JObject c)
            {
                return new Color((float?)c["r"] ?? 0, (float?)c["g"] ?? 0, (float?)c["b"] ?? 0, (float?)c["a"] ?? 1);
            }
            if (token is JObject fields && type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type))
            {
                var instance = type.GetConstructor(Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                Populate(instance, fields, ids, path);
                return instance;
            }
            return token.ToObject(type);
        }

        private static object As(object found, Type type)
        {
            if (type.IsInstanceOfType(found))
            {
                return found;
            }
            var go = found as GameObject ?? (found as Component)?.gameObject;
            if (go == null)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return go;
            }
            return type.IsInstanceOfType(go.transform) ? go.transform : go.components.FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
