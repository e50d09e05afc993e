/*
 * Reports its RectTransform width to the nearest ContentSizeController above it, once on Start and
 * then whenever the width drifts by more than one unit.
 */
using System;
using UniRx;
using UnityEngine;

namespace UiKit.ContentSize
{
    public class ContentSizeElement : MonoBehaviour, IContentSizeElement
    {
        private readonly BehaviorSubject<float> subjectWidth = new BehaviorSubject<float>(0);

        private RectTransform rect;
        
        public IObservable<float> ChangeWidthAsObservable()
        {
            return subjectWidth;
        }

        private void Start()
        {
            rect = gameObject.GetComponent<RectTransform>();
            if (rect == null)
            {
                // Destroy takes effect at frame end, so disabling stops Update from using the null
                // rect in the meantime.
                enabled = false;
                Destroy(this);
                return;
            }

            var parent = FindParent();
            if (parent == null)
            {
                Destroy(this);
                return;
            }

            parent.Add(this);
            // Subscribers first get the initial 0 from the BehaviorSubject, then this width.
            subjectWidth.OnNext(rect.sizeDelta.x);
        }

        private void Update()
        {
            if (Mathf.Abs(rect.sizeDelta.x - subjectWidth.Value) > 1)
            {
                subjectWidth.OnNext(rect.sizeDelta.x);
            }
        }

        private ContentSizeController FindParent()
        {
            ContentSizeController parent = null;
            // Starts at the parent, so a controller on this same object is not found.
            for (var current = transform.parent; parent == null && current != null; current = current.parent)
            {
                parent = current.GetComponent<ContentSizeController>();
            }

            return parent;
        }
    }
}
