/*
 * Intents sent to the video presenter; Close carries no data and clears the shown video.
 */
using UiKit.Base;
using UnityEngine;

namespace UiKit.Action.Video {
    public abstract class ActionVideoIntent : IIntent {
        protected ActionVideoIntent() { }
        
        public class Close : ActionVideoIntent {
        }
    }
}
