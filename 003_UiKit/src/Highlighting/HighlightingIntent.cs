using UiKit.Base;
using UnityEngine;

namespace UiKit.Highlighting
{
    public abstract class HighlightingIntent : IIntent
    {
        /// <summary>
        /// The object under the pointer; null when there is none.
        /// </summary>
        public class ChangeHighlighting : HighlightingIntent
        {
            public readonly GameObject Object;

            public ChangeHighlighting(GameObject obj)
            {
                Object = obj;
            }
        }
    }
}
