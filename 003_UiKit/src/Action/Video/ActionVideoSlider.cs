/*
 * Slider with a mute toggle button. ChangeValueSlider records the last nonzero level and swaps the
 * button icon between mute and usual; Click toggles between zero and that stored level. Pointer
 * enter and exit on the button and the slider update the needExit flag.
 */
using System.Threading.Tasks;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.Action.Video {
    public class ActionVideoSlider : MonoBehaviour {
        
        [SerializeField] private OnPointer buttonPointer;
        [SerializeField] private OnPointer sliderPointer;
        [SerializeField] private ActionVideoBase[] videoView;
        [SerializeField] private Image image;
        [SerializeField] private Sprite muteSprite;
        [SerializeField] private Sprite usualSprite;
        [SerializeField] private Slider slider;
        /// <summary>
        /// The level Click restores when unmuting; it starts at 100 and is never set to 0.
        /// </summary>
        private int restoreValue = 100;
        
        private const int delay = 300;
        /// <summary>
        /// Set when the pointer leaves the button, and cleared when it enters the button or the
        /// slider.
        /// </summary>
        private bool needExit;
        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public void ChangeValueSlider(float value) {
            restoreValue = (int) value;
            // A stored zero would make unmuting do nothing, so it is replaced by 100.
            if (restoreValue == 0) {
                restoreValue = 100;
            }
            image.sprite = (int) slider.value == 0 ? muteSprite : usualSprite;
        }
        /// <summary>
        /// Reads the slider truncated to an int; the setter skips writes that would not change that
        /// integer.
        /// </summary>
        public int Value {
            get => (int) slider.value;
            set {
                if (Value !=value) {
                    slider.value = value;
                }
            }
        }

        private void Start() {
            buttonPointer.PointerAsObservable.Subscribe(ButtonPointer).AddTo(disposable);
            sliderPointer.PointerAsObservable.Subscribe(SliderPointer).AddTo(disposable);
        }
        
        private void SliderPointer(bool pointerEnter) {
            if (pointerEnter) {
                needExit = false;
            }
        }
        
        private async void ButtonPointer(bool pointerEnter) {
            if (pointerEnter) {
                needExit = false;
            } else {
                needExit = true;
                await Task.Delay(delay);
            }
        }

        private void OnDestroy() {
            disposable.Clear();
        }

        public void Click() {
            if (Value > 0) {
                var current = Value;
                Value = 0;
                // Stored after the assignment, so any level recorded during Value = 0 is replaced
                // by the pre-mute value: 40 mutes to 0, and a second click restores 40.
                restoreValue = current;
            } else {
                Value = restoreValue;
            }
        }
    }
}
