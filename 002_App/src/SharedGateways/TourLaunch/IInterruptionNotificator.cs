using System;

namespace SharedGateways.TourLaunch
{
    /// <summary>
    /// True while the running tour is busy (loading content), false when it is done.
    /// </summary>
    public interface IInterruptionNotificator
    {
        IObservable<bool> InterruptionObservable { get; }
    }
}
