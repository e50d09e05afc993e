using UiKit.Base;

namespace UiKit.ExitTour
{
    public interface IExitTourInteractor : IInteractor
    {
        /// <summary>
        /// Stops the playing tour, which returns the app to the lobby.
        /// </summary>
        void Exit();
    }
}
