/*
 * Exposes a 0..1 animation value mapped onto a CanvasGroup alpha range from zero to one. With zero
 * 0.2 and one 1, the value 0.5 sets alpha 0.6, and alpha 0.6 reads back as 0.5.
 */
using UnityEngine;

namespace UiKit.AnimationView {
    public class HasCanvasGroup : MonoBehaviour, IHasAnimation {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float zero;
        [SerializeField] private float one = 1f;

        public float Value {
            get {
                // Without a canvas group, the value reads 1 or 0 from this object's active state,
                // and writes are ignored.
                return canvasGroup != null ? (canvasGroup.alpha - zero) / (one - zero) : (gameObject.activeSelf ? 1 : 0);
            }
            set {
                if (canvasGroup != null) {
                    canvasGroup.alpha = zero + value * (one - zero);
                }
            }
        }

        public void StartAnimation() {
            if (canvasGroup != null) {
                canvasGroup.gameObject.SetActive(true);
            } else {
                gameObject.SetActive(true);
            }
        }

        public void FinishAnimation(float value) {
            Value = value;
            if (canvasGroup != null) {
                // Finishing at 0 deactivates the object; any positive value keeps it active.
                canvasGroup.gameObject.SetActive(value > float.Epsilon);
            } else {
                gameObject.SetActive(value > float.Epsilon);
            }
        }

        public void CancelAnimation() {
        }
    }
}
