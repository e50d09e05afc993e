using System;
using UniRx;
using UnityEngine;

namespace UiKit.WorldHighlighting
{
    /// <summary>
    /// Keeps the object under the world pointer and tells its IWorldHighlightingObject when the
    /// pointer enters, stays on and leaves it.
    /// </summary>
    public class WorldHighlightingInteractor : IWorldHighlightingInteractor
    {
        private readonly BehaviorSubject<HighlightingObject> highlighting = new BehaviorSubject<HighlightingObject>(new HighlightingObject(null, Vector3.zero, Vector3.zero));

        public void ChangeHighlighting(GameObject obj, Vector3 position, Vector3 normal)
        {
            var current = highlighting.Value.GameObject;
            if (ReferenceEquals(obj, current))
            {
                if (current != null)
                {
                    current.GetComponent<IWorldHighlightingObject>()?.OnPointerStay(position, normal);
                }
            }
            else
            {
                if (current != null)
                {
                    current.GetComponent<IWorldHighlightingObject>()?.OnPointerExit();
                }
                if (obj != null)
                {
                    obj.GetComponent<IWorldHighlightingObject>()?.OnPointerEnter(position, normal);
                }
            }
            highlighting.OnNext(new HighlightingObject(obj, position, normal));
        }

        public IObservable<HighlightingObject> HighlightingAsObservable() => highlighting;
    }
}
