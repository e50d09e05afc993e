/*
 * An IInteractor whose only member is a stream of bools.
 */
using System;
using UiKit.Base;

namespace UiKit.Block
{
    public interface IBlockInteractor : IInteractor
    {
        IObservable<bool> ObserveShowBlock();
    }
}
