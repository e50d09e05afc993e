/*
 * Fixed orientation: Get always returns LandscapeLeft, and the observable emits LandscapeLeft once
 * and completes.
 */
using System;
using UiKit.Orientation;
using UniRx;
using UnityEngine;

namespace App.Ui.Orientation
{
    public class Orientation: IOrientation
    {
        public ScreenOrientation Get() => ScreenOrientation.LandscapeLeft;

        public IObservable<ScreenOrientation> OrientationAsObservable() => Observable.Return(ScreenOrientation.LandscapeLeft);
    }
}
