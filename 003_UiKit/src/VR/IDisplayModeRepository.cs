/*
 * Display mode contract that reads, sets and observes VrMode or TvMode. IHasHeadset reports
 * whether a headset is present, refreshes that value and observes its changes.
 */
using System;

namespace UiKit.VR
{
    public enum DisplayMode
    {
        VrMode,
        TvMode
    }

    public interface IDisplayModeRepository
    {
        IObservable<DisplayMode> DisplayModeAsObservable();
        DisplayMode Get();
        void Set(DisplayMode displayMode);
    }

    public interface IHasHeadset
    {
        IObservable<bool> HasHeadsetAsObservable();
        bool HasHeadset();

        void UpdateHasHeadset();
    }
}
