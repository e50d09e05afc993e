/*
 * Reads the current screen orientation and observes its changes.
 */
using System;
using UnityEngine;

namespace UiKit.Orientation
{
    public interface IOrientation
    {
        IObservable<ScreenOrientation> OrientationAsObservable();
        ScreenOrientation Get();
    }
}
