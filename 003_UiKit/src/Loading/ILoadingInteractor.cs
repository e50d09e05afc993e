/*
 * Contract exposing a boolean stream about loading interruption.
 */
using System;
using UiKit.Base;

namespace UiKit.Loading
{
    public interface ILoadingInteractor : IInteractor
    {
        IObservable<bool> InterruptionObservable();
    }
}
