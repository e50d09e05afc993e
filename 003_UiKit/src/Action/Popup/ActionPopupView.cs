using TMPro;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Action.Popup
{
    /// <summary>
    /// A text popup of an action; no action of the tour opens it yet, so it stays closed.
    /// </summary>
    public class ActionPopupView : BaseView
    {
        [SerializeField] private GameObject popup;
        [SerializeField] private TextMeshProUGUI text;

        public override void Show()
        {
            popup.SetActive(!string.IsNullOrEmpty(text.text));
        }

        public override void Hide()
        {
            popup.SetActive(false);
        }

        public override void ClickClose()
        {
            text.text = null;
            popup.SetActive(false);
        }
    }
}
