using Core;
using UiKit.Base;
using UiKit.VR;
using UnityEngine;

namespace UiKit.Action.Video
{
    /// <summary>
    /// Immutable; each factory copies the previous state and changes one part. A null Url means no
    /// video is shown.
    /// </summary>
    public class ActionVideoState : IState
    {
        public readonly string Url;
        public readonly Vector3 Position;
        public readonly ITourObject TourObject;
        public readonly DisplayMode DisplayMode;

        private ActionVideoState(string url, Vector3 position, ITourObject tourObject, DisplayMode displayMode)
        {
            Url = url;
            Position = position;
            TourObject = tourObject;
            DisplayMode = displayMode;
        }

        public static ActionVideoState CreateEmptyState() => new ActionVideoState(null, Vector3.zero, null, DisplayMode.TvMode);

        /// <summary>
        /// Another tour, or none, drops the video of the previous one.
        /// </summary>
        public static ActionVideoState CreateState(ITourObject tourObject, ActionVideoState prev) =>
            new ActionVideoState(null, Vector3.zero, tourObject, prev.DisplayMode);

        public static ActionVideoState CreateState(string url, Vector3 position, ActionVideoState prev) =>
            new ActionVideoState(url, position, prev.TourObject, prev.DisplayMode);

        public static ActionVideoState CreateState(DisplayMode displayMode, ActionVideoState prev) =>
            new ActionVideoState(prev.Url, prev.Position, prev.TourObject, displayMode);
    }
}
