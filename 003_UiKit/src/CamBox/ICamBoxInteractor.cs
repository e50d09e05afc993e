/*
 * Exposes a CamBoxState stream as a property; does not extend IInteractor.
 */
using System;

namespace UiKit.CamBox
{
    public interface ICamBoxInteractor
    {
        IObservable<CamBoxState> ObserveState { get; }
    }
}
