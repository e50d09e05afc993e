/*
 * Pushes a stored level into this object's AudioSource volume every frame, while SetValue only
 * records it.
 */
using UnityEngine;

namespace UiKit.Action.Video {

    public class ActionAudioSlider : MonoBehaviour {

        [SerializeField] AudioSource source;

        float Value;

        void Start() {
            source = GetComponent<AudioSource>();
        }

        void Update() {
            // Value starts at 0, so volume stays muted until SetValue runs.
            source.volume = Value;
        }

        public void SetValue(float vol) {
            Value = vol;
        }

    }
}
