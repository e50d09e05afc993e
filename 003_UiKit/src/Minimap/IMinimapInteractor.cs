/*
 * Minimap contract that observes the current floor texture as a Uri, a floor dictionary keyed by
 * int, the selected floor and the Small or Large image type. It also offers setters for the floor
 * and the image type.
 */
using System;
using System.Collections.Generic;
using UiKit.Base;

namespace UiKit.Minimap
{
    public enum MinimapImageType
    {
        Small,
        Large
    }

    public interface IMinimapInteractor : IInteractor
    {
        IObservable<Uri> CurrentFloorTextureAsObservable();
        IObservable<Dictionary<int, string>> FloorsAsObservable();

        IObservable<int> FloorAsObservable();

        IObservable<MinimapImageType> ImageTypeAsObservable();
        void SetFloor(int floor);
        void SetType(MinimapImageType type);
    }
}
