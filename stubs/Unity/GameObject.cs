// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (UnityEngine): components, activation, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isTemplate;
        private Transform tr;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            tr = new Transform();
            Attach(tr);
            if (!template)
            {
                EngineLoop.liveObjects.Add(this);
            }
        }

        public Transform transform => tr;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            var before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy)
            {
                EngineLoop.Activation(this, value);
            }
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(this, includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        /// <summary>
        /// Unlike Unity, whose GetComponentInParent skips inactive GameObjects unless asked to
        /// include them, this walks every ancestor whether it is active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                return type == typeof(RectTransform) ? MakeRectTransform() : tr;
            }
            var c = AddComponentInternal(type);
            if (!isTemplate && c is MonoBehaviour b)
            {
                EngineLoop.Register(b);
                if (activeInHierarchy)
                {
                    EngineLoop.Activation(this, true, b);
                }
            }
            return c;
        }

        internal Component AddComponentInternal(Type type, bool require = true)
        {
            foreach (RequireComponent r in require ? type.GetCustomAttributes(typeof(RequireComponent), true) : new object[0])
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal RectTransform MakeRectTransform()
        {
            if (tr is RectTransform rt)
            {
                return rt;
            }
            rt = new RectTransform();
            rt.TakeOver(tr);
            components[components.IndexOf(tr)] = rt;
            rt.go = this;
            tr = rt;
            return rt;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool includeInactive)
        {
            if (g.destroyed || (!includeInactive && !g.activeInHierarchy))
            {
                yield break;
            }
            yield return g;
            foreach (var child in g.tr.children.ToArray())
            {
                foreach (var x in Tree(child.gameObject, includeInactive))
                {
                    yield return x;
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour b && go != null && !go.isTemplate && go.activeInHierarchy && b.awoken)
                {
                    EngineLoop.SetEnabled(b, value);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;
        internal long seq;

        /// <summary>
        /// On an inactive GameObject this returns a Coroutine that has already ended and logs no
        /// error, whereas Unity logs an error and does not start the routine.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (co.Step())
            {
                // A routine started during Start or Update is stepped again later in the same
                // Tick, because Tick copies the per-frame list after Update. Its first yield
                // return null therefore resumes that same frame, not on the next frame as in
                // Unity.
                EngineLoop.AddPerFrame(co.Step);
            }
            return co;
        }

    }

    public class YieldInstruction;

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private AsyncOperation waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Step()
        {
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                return !(done = true);
            }
            if (waitFor != null && !waitFor.isDone)
            {
                return true;
            }
            waitFor = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return !(done = true);
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                // A yielded Coroutine is not waited for and resumes on the next frame, unlike
                // Unity, which resumes only once that coroutine has ended.
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case AsyncOperation op:
                        waitFor = op;
                        break;
                }
                return true;
            }
            return !(done = true);
        }
    }
}
