/*
 * A button for one finish option: it shows the option's title, marks it when chosen, and runs the
 * view's callback on click.
 */
using TMPro;
using UnityEngine;

namespace UiKit.Shadow
{
    /// <summary>
    /// One finish option's button in the shadow view.
    /// </summary>
    public class ShadowOption : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private GameObject chosen;

        private System.Action click;

        public void Set(string text, bool isChosen, System.Action onClick)
        {
            name = text;
            title.text = text;
            chosen.SetActive(isChosen);
            click = onClick;
        }

        public void Click()
        {
            // Does nothing until Set has given a callback.
            click?.Invoke();
        }
    }
}
