/*
 * Supplies the block overlay's show signal by passing on the ObserveDeleting stream of DeleteTour.
 */
using System;
using Domain.UseCases.CachingCases;

namespace UiKit.Block
{
    public class BlockInteractor : IBlockInteractor
    {
        private readonly DeleteTour deleteTour;

        public BlockInteractor(DeleteTour deleteTour)
        {
            this.deleteTour = deleteTour;
        }

        public IObservable<bool> ObserveShowBlock()
        {
            return deleteTour.ObserveDeleting;
        }
    }
}
