/*
 * Base type for block intents; only subclasses can be constructed.
 */
using UiKit.Base;

namespace UiKit.Block
{
    public abstract class BlockIntent : IIntent
    {
        protected BlockIntent() { }
    }
}
