// Stand-in for the tour engine's action module (Core.TourModules.ActionModule): the meta's actions handed to the app's controller.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.TourModules.ActionModule
{
    /// <summary>
    /// What an overlay's click runs; the app tells the kinds apart by type.
    /// </summary>
    public abstract class Action
    {
    }

    /// <summary>
    /// Go to the point skybox, or to the current one plus skybox_offset, in duration ms, turned to q.
    /// </summary>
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

    /// <summary>
    /// Launch the tour id, at the point nearest to where the spectator stands (keep_position) or at skybox.
    /// </summary>
    public class ActionTour : Action
    {
        public int id;
        public bool keep_position;
        public int? skybox;
        public Quaternion? q;
    }

    /// <summary>
    /// The video's address per format (mp4, webm...).
    /// </summary>
    public class ActionVideo : Action
    {
        public IDictionary<string, Uri> urls;
    }

    public interface IActionController
    {
        /// <summary>
        /// The tour's actions keyed by id; null when there are none.
        /// </summary>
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
