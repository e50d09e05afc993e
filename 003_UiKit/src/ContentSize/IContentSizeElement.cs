/*
 * Reports width changes as a stream of float values to subscribers.
 */
using System;

namespace UiKit.ContentSize
{
    public interface IContentSizeElement
    {
        IObservable<float> ChangeWidthAsObservable();
    }
}
