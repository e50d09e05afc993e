/*
 * Immutable flag telling the block view whether its overlay is shown.
 */
using UiKit.Base;

namespace UiKit.Block
{
    public class BlockState : IState
    {
        public readonly bool Show;

        public BlockState(bool show)
        {
            Show = show;
        }
    }
}
