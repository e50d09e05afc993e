/*
 * Holds the data of one toast message and offers factory methods that build an error or info toast
 * with a text and a display duration.
 */
using UnityEngine;

namespace UiKit.Toast
{
    public class Toast
    {
        /// <summary>
        /// A toast built without a factory shows for Short, two seconds; the factories pass their
        /// own duration.
        /// </summary>
        public float durationInSeconds = Short;

        public const float Short = 2f;
        public const float Long = 5f;
        public Sprite icon;
        public string text;
        public string buttonText;
        public System.Action<System.Action> buttonAction;
        public enum Type
        {
            INFO,
            ERROR
        }
        public Type type;

        public static Toast ErrorToast(string text, float durationInSec = Toast.Short)
        {
            return new Toast
            {
                text = text,
                type = Type.ERROR,
                durationInSeconds = durationInSec
            };
        }

        /// <summary>
        /// Info toasts default to Long, five seconds, while error toasts default to Short.
        /// </summary>
        public static Toast InfoToast(string text, float durationInSec = Toast.Long)
        {
            return new Toast
            {
                text = text,
                type = Type.INFO,
                durationInSeconds = durationInSec
            };
        }
    }
}
