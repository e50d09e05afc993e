using UiKit.Base;
using UnityEngine;

namespace UiKit.Action.Sound
{
    /// <summary>
    /// The sound of an action; no action of the tour starts one yet, so it stays silent.
    /// </summary>
    public class ActionSoundView : BaseView
    {
        [SerializeField] private AudioSource source;

        public override void Show()
        {
        }

        public override void Hide()
        {
            ClickClose();
        }

        public override void ClickClose()
        {
            source.enabled = false;
        }
    }
}
