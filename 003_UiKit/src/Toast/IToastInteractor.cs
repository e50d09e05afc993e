/*
 * Exposes the stream of Toast values to observe.
 */
using System;
using UiKit.Base;

namespace UiKit.Toast
{
    public interface IToastInteractor : IInteractor
    {
        IObservable<Toast> Observe();
    }
}
