using UiKit.Base;
using UiKit.Zenject;
using UnityEngine;
using Zenject;

namespace UiKit.ViewController
{
    /// <summary>
    /// Creates each view from its prefab, Resources "Views/{type name}", and injects it before it
    /// wakes.
    /// </summary>
    public class ViewProvider : IViewProvider
    {
        private const string ViewsFolder = "Views/";

        private readonly DiContainer container;

        public ViewProvider(DiContainer container)
        {
            this.container = container;
        }

        public T GetView<T>(Transform transform = null) where T : BaseView
        {
            var prefab = Resources.Load<GameObject>(ViewsFolder + typeof(T).Name);
            // Instantiated inactive, so the view and its parts are injected before Awake runs.
            var active = prefab.activeSelf;
            prefab.SetActive(false);
            var instance = Object.Instantiate(prefab, transform);
            prefab.SetActive(active);

            var view = instance.GetComponent<T>();
            container.Inject(view);
            foreach (var component in instance.GetComponentsInChildren<INeedInjectBeforeUse>(true))
            {
                container.Inject(component);
            }
            instance.SetActive(active);
            return view;
        }

        public void Close<T>(T view) where T : BaseView
        {
            Object.Destroy(view.gameObject);
        }
    }
}
