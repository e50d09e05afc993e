/*
 * Contract that sets the highlighted GameObject and observes each highlighting change.
 */
using System;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Highlighting
{
    public interface IHighlightingInteractor : IInteractor
    {
        void ChangeHighlighting(GameObject obj);

        IObservable<GameObject> HighlightingAsObservable();
    }
}
