using System.Collections.Generic;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Overlay
{
    public abstract class OverlayIntent : IIntent
    {
        /// <summary>
        /// An overlay was clicked: its action keys (maybe none) and where it is.
        /// </summary>
        public class Click : OverlayIntent
        {
            public readonly string[] Actions;
            public readonly Vector3 Position;

            public Click(string[] actions, Vector3 position)
            {
                Actions = actions;
                Position = position;
            }
        }

        /// <summary>
        /// The view built these elements for the current point.
        /// </summary>
        public class ElementsCreated : OverlayIntent
        {
            public readonly Dictionary<string, IOverlayElement> Elements;

            public ElementsCreated(Dictionary<string, IOverlayElement> elements)
            {
                Elements = elements;
            }
        }
    }
}
