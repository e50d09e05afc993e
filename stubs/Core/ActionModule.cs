// Stand-in for the tour engine's action module (Core.TourModules.ActionModule): the meta's actions handed to the app's controller.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.TourModules.ActionModule
{
    public abstract class Action
    {
    }

    public class ActionGoto : Action
    {
        public Quaternion? q;
        public int? skybox;
        public int? skybox_offset;
        public int duration;
    }

    public class ActionHref : Action
    {
        public Uri url;
    }

    public class ActionTour : Action
    {
        public int id;
        public bool keep_position;
        public int? skybox;
        public Quaternion? q;
    }

    public class ActionVideo : Action
    {
        public IDictionary<string, Uri> urls;
    }

    public interface IActionController
    {
        void ChangeAction(Dictionary<string, Action> actions);

        IObservable<Dictionary<string, Action>> ActionsAsObservable();
    }

    public class ActionModule : TourModule
    {
        private readonly Dictionary<string, Action> actions;
        private readonly IActionController controller;

        public ActionModule(Dictionary<string, Action> actions, IActionController controller)
        {
            this.actions = actions;
            this.controller = controller;
        }

        public override void OnStart(ITourObject tour) => controller.ChangeAction(actions);

        public override void Dispose() => controller.ChangeAction(null);
    }
}
