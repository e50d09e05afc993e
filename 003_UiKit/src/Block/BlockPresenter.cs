/*
 * Starts hidden and mirrors the interactor's show flag into BlockState.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Block
{
    public class BlockPresenter : Presenter<BlockState, BlockIntent, IBlockInteractor>
    {
        public BlockPresenter(IBlockInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new BlockState(false));
            interactor.ObserveShowBlock().Subscribe(ShowBlock);
        }

        private void ShowBlock(bool show)
        {
            // BlockState does not override Equals, so SetState would accept any new instance; this
            // check avoids re-emitting an unchanged flag.
            if (show == State.Value.Show)
            {
                return;
            }
            SetState(new BlockState(show));
        }
    }
}
