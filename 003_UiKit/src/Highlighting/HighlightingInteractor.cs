using System;
using UniRx;
using UnityEngine;

namespace UiKit.Highlighting
{
    /// <summary>
    /// Keeps the object under the pointer and tells its IHighlightingObject when the pointer
    /// enters, stays on and leaves it.
    /// </summary>
    public class HighlightingInteractor : IHighlightingInteractor
    {
        private readonly Subject<GameObject> highlighting = new Subject<GameObject>();
        private GameObject current;

        public void ChangeHighlighting(GameObject obj)
        {
            // By reference: a destroyed object equals null, yet going from it to nothing is a change.
            if (ReferenceEquals(obj, current))
            {
                if (current != null)
                {
                    current.GetComponent<IHighlightingObject>()?.OnMouseStay();
                }
                return;
            }

            if (current != null)
            {
                current.GetComponent<IHighlightingObject>()?.OnMouseExit();
            }
            current = obj;
            if (current != null)
            {
                current.GetComponent<IHighlightingObject>()?.OnMouseEnter();
            }
            highlighting.OnNext(current);
        }

        public IObservable<GameObject> HighlightingAsObservable() => highlighting;
    }
}
