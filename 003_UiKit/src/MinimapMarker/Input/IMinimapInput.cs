/*
 * Input source emitting the Vector2 position of each minimap click.
 */
using System;
using UnityEngine;

namespace UiKit.MinimapMarker.Input
{
    public interface IMinimapInput
    {
        IObservable<Vector2> Click { get; }
    }
}
