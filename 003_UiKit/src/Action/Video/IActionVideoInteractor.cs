using System;
using Core;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Action.Video
{
    /// <summary>
    /// The video to play (its path or address, and where its action was) and the playing tour.
    /// </summary>
    public interface IActionVideoInteractor : IInteractor
    {
        /// <summary>
        /// A null url means no video.
        /// </summary>
        IObservable<(string url, Vector3 position)> ActionVideoAsObservable();

        IObservable<ITourObject> TourObjectAsObservable();
    }
}
