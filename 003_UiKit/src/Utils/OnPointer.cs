using System;
using UiKit.Highlighting;
using UniRx;
using UnityEngine;

namespace UiKit.Utils
{
    /// <summary>
    /// Emits true when the pointer comes onto this object and false when it leaves; the
    /// highlighting pipeline calls it like any highlighted object.
    /// </summary>
    public class OnPointer : MonoBehaviour, IHighlightingObject
    {
        private readonly Subject<bool> pointer = new Subject<bool>();

        public IObservable<bool> PointerAsObservable => pointer;

        public void OnMouseEnter()
        {
            pointer.OnNext(true);
        }

        public void OnMouseStay()
        {
        }

        public void OnMouseExit()
        {
            pointer.OnNext(false);
        }
    }
}
