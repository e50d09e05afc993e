/*
 * Exit runs the StopLaunchedTour use case; ExitTourPresenter calls it only on a release that
 * follows a press.
 */
using Domain.UseCases.CoreCases;

namespace UiKit.ExitTour
{
    public class ExitTourInteractor : IExitTourInteractor
    {
        private readonly StopLaunchedTour stopLaunchedTour;

        public ExitTourInteractor(StopLaunchedTour stopLaunchedTour)
        {
            this.stopLaunchedTour = stopLaunchedTour;
        }

        public void Exit()
        {
            stopLaunchedTour.Execute();
        }
    }
}
