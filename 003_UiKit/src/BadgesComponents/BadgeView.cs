/*
 * Abstract base for a pooled badge widget: subclasses fill it from a bind payload, clear it on
 * unbind and publish their clicks through the shared subject.
 */
using System;
using UniRx;
using UnityEngine;

namespace UiKit.BadgesComponents
{
    public abstract class BadgeView : MonoBehaviour
    {
        /// <summary>
        /// Subclasses call OnNext on this subject, and ClickAsObservable hands the same subject to
        /// controllers.
        /// </summary>
        protected Subject<BadgeViewTypeClick> subject = new Subject<BadgeViewTypeClick>();

        public int Id { get; set; }

        public IObservable<BadgeViewTypeClick> ClickAsObservable()
        {
            return subject;
        }
        
        public abstract void Bind(IBindPayload data);

        public abstract void Unbind();
        
        public virtual void SetActive(bool active) {}
    }
}
