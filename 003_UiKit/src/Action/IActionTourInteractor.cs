using System;
using UiKit.Base;

namespace UiKit.Action
{
    /// <summary>
    /// Asks for another tour to be launched when a tour action runs.
    /// </summary>
    public interface IActionTourInteractor : IInteractor
    {
        IObservable<LaunchIntent> LaunchTourAsObservable();
    }
}
