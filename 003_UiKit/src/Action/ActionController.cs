using System;
using System.Collections.Generic;
using Core.TourModules.ActionModule;
using UniRx;

namespace UiKit.Action
{
    /// <summary>
    /// Receives the playing tour's actions from the action module; null when the tour has none.
    /// </summary>
    public class ActionController : IActionController
    {
        private readonly BehaviorSubject<Dictionary<string, Core.TourModules.ActionModule.Action>> actions =
            new BehaviorSubject<Dictionary<string, Core.TourModules.ActionModule.Action>>(null);

        public void ChangeAction(Dictionary<string, Core.TourModules.ActionModule.Action> actions)
        {
            this.actions.OnNext(actions);
        }

        public IObservable<Dictionary<string, Core.TourModules.ActionModule.Action>> ActionsAsObservable() => actions;
    }
}
