using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.Toast
{
    /// <summary>
    /// One toast: its text and icon, shown for its duration, then hidden with onHide raised.
    /// </summary>
    public class ToastViewElement : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Image icon;

        public event Action<ToastViewElement> onHide;

        private float timer = -1;

        public void Set(Toast toast)
        {
            text.text = toast.text;
            icon.sprite = toast.icon;
        }

        public void Show(float durationSeconds)
        {
            timer = durationSeconds;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides without raising onHide.
        /// </summary>
        public void ImmediatelyHide()
        {
            timer = -1;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (timer < 0)
            {
                return;
            }
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                gameObject.SetActive(false);
                onHide?.Invoke(this);
            }
        }
    }
}
