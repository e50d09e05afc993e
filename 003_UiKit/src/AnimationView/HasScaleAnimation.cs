/*
 * Exposes a 0..1 animation value as a scale between zeroScale and oneScale; with zero (0,0,0) and
 * one (2,2,2), the value 0.5 gives scale 1. Start and cancel do nothing.
 */
using UnityEngine;

namespace UiKit.AnimationView {
    public class HasScaleAnimation : MonoBehaviour, IHasAnimation {
        [SerializeField] private Transform obj; 
        [SerializeField] private Vector3 zeroScale;
        [SerializeField] private Vector3 oneScale;
        
        public float Value {
            // Read back from the x axis only.
            get => (obj.localScale.x - zeroScale.x) / (oneScale.x - zeroScale.x);
            set => obj.localScale = zeroScale + value * (oneScale - zeroScale);
        }

        public void CancelAnimation() {
            
        }

        public void FinishAnimation(float value) {
            Value = value;
        }

        public void StartAnimation() {
        }
    }
}
