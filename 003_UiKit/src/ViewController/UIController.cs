using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UiKit.Base;
using UnityEngine;

namespace UiKit.ViewController
{
    /// <summary>
    /// Shows one screen at a time, and the panels and windows shown under it; switching the
    /// screen closes all of them.
    /// </summary>
    public class UIController
    {
        private readonly IViewProvider viewProvider;

        private BaseView screen;
        private readonly List<BaseView> panels = new List<BaseView>();
        private BaseView window;

        public UIController(IViewProvider viewProvider)
        {
            this.viewProvider = viewProvider;
        }

        public void SwitchToScreen<T>() where T : BaseView
        {
            if (IsScreen<T>())
                return;

            if (window != null)
                Close(window);
            window = null;
            foreach (var panel in panels)
                Close(panel);
            panels.Clear();
            if (screen != null)
                Close(screen);

            screen = viewProvider.GetView<T>();
            screen.Show();
        }

        public bool IsScreen<T>() where T : BaseView
        {
            return screen is T;
        }

        /// <summary>
        /// A panel of a type already shown is shown again rather than created twice.
        /// </summary>
        public UniTask<T> ShowPanel<T>(Transform parent) where T : BaseView
        {
            var view = panels.OfType<T>().FirstOrDefault();
            if (view == null)
            {
                view = viewProvider.GetView<T>(parent);
                panels.Add(view);
            }
            view.Show();
            return UniTask.FromResult(view);
        }

        /// <summary>
        /// Windows take turns: the window shown before is closed.
        /// </summary>
        public void ShowWindow<T>(Transform parent) where T : BaseView
        {
            if (window is T)
                return;
            if (window != null)
                Close(window);
            window = viewProvider.GetView<T>(parent);
            window.Show();
        }

        public void HideWindowOrPanel<T>() where T : BaseView
        {
            if (window is T)
            {
                Close(window);
                window = null;
                return;
            }
            var panel = panels.OfType<T>().FirstOrDefault();
            if (panel == null)
                return;
            panels.Remove(panel);
            Close(panel);
        }

        public void SwitchWindows<TFrom, TTo>(Transform parent) where TFrom : BaseView where TTo : BaseView
        {
            HideWindowOrPanel<TFrom>();
            ShowWindow<TTo>(parent);
        }

        public void SwitchWindows<T>(Transform parent) where T : BaseView
        {
            ShowWindow<T>(parent);
        }

        private void Close(BaseView view)
        {
            if (view == null)
                return;
            view.Hide();
            viewProvider.Close(view);
        }
    }
}
