// Stand-in for UniRx's AddTo(Component): the subscription is disposed when the component is destroyed.
using System;
using UnityEngine;

namespace UniRx
{
    public static class DisposableComponentExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            EngineLoop.AddPerFrame(() =>
            {
                if (component)
                    return true;
                disposable.Dispose();
                return false;
            });
            return disposable;
        }
    }
}
