// Stand-in for Zenject's MonoInstaller and SceneContext (Zenject): installs the bindings, creates the NonLazy ones and injects the scene's components.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        private DiContainer container;

        protected DiContainer Container => container;

        public virtual void InstallBindings()
        {
        }

        internal void Install(DiContainer target)
        {
            container = target;
            InstallBindings();
        }
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; } = new DiContainer();

        private bool hasRun;

        public void Run()
        {
            if (hasRun)
            {
                return;
            }
            hasRun = true;
            foreach (var installer in Installers)
            {
                installer.Install(Container);
            }
            Container.ResolveNonLazy();
            foreach (var component in FindObjectsOfType<MonoBehaviour>(true))
            {
                if (component != this && !(component is MonoInstaller))
                {
                    Container.Inject(component);
                }
            }
        }

        /// <summary>
        /// Zenject's SceneContext runs in Awake; this one waits for Start when Awake finds no
        /// installer listed.
        /// </summary>
        private void Awake()
        {
            if (Installers.Count > 0)
            {
                Run();
            }
        }

        private void Start() => Run();
    }
}
