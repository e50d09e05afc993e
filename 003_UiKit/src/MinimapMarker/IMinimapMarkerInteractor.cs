/*
 * Minimap marker contracts. The interactor streams the marker position and rotation and takes
 * clicks as a Vector2 position plus a floor number. Each use-case interface supplies one of these:
 * the click handler, the position stream or the rotation stream.
 */
using System;
using UiKit.Base;
using UnityEngine;

namespace UiKit.MinimapMarker
{
    public interface IMinimapMarkerClickUseCase
    {
        void Click(Vector2 position, int floor);
    }

    public interface IMinimapMarkerInteractor : IInteractor
    {
        IObservable<Vector2> PositionAsObservable();
        IObservable<float> RotationAsObservable();

        void Click(Vector2 position, int floor);
    }

    public interface IMinimapMarkerPositionUseCase
    {
        IObservable<Vector2> Observe();
    }

    public interface IMinimapMarkerRotationUseCase
    {
        IObservable<float> Observe();
    }
}
