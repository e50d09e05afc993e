/*
 * Obtains a view of type T, optionally under a given Transform, and closes a view.
 */
using UiKit.Base;
using UnityEngine;

namespace UiKit.ViewController
{
    public interface IViewProvider
    {
        T GetView<T>(Transform transform = null) where T : BaseView;

        void Close<T>(T view) where T : BaseView;
    }
}
