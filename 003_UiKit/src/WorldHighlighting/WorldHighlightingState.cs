using UiKit.Base;

namespace UiKit.WorldHighlighting
{
    public class WorldHighlightingState : IState
    {
        public readonly HighlightingObject Highlighting;

        public WorldHighlightingState(HighlightingObject highlighting)
        {
            Highlighting = highlighting;
        }
    }
}
