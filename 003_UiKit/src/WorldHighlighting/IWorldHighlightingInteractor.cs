/*
 * Highlights a GameObject at a hit position and normal, and observes HighlightingObject changes.
 */
using System;
using UiKit.Base;
using UnityEngine;

namespace UiKit.WorldHighlighting
{
    public interface IWorldHighlightingInteractor: IInteractor
    {
        void ChangeHighlighting(GameObject obj, Vector3 position, Vector3 normal);

        IObservable<HighlightingObject> HighlightingAsObservable();
    }
}
