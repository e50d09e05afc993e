using UiKit.Base;
using UnityEngine;

namespace UiKit.Highlighting
{
    /// <summary>
    /// Immutable snapshot; a null Object means nothing is highlighted.
    /// </summary>
    public class HighlightingState : IState
    {
        public readonly GameObject Object;

        public HighlightingState(GameObject obj)
        {
            Object = obj;
        }
    }
}
