// Stand-in for Unity's Input System, XR and Video. Fixed answers by design: XR has no headset here, so no loader
// starts; a video's texture has a fixed 1920x1080 size, there being no decoder.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputAction
    {
        private object value;

        public InputAction(string name = null) => this.name = name;

        public string name { get; }

        /// <summary>
        /// Actions start enabled here, unlike Unity, where a new InputAction stays disabled until
        /// Enable is called, so Simulate takes effect on an action that was never enabled.
        /// </summary>
        public bool enabled { get; private set; } = true;
        public InputActionPhase phase { get; private set; } = InputActionPhase.Waiting;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => enabled = true;

        public T ReadValue<T>() where T : struct => Convert<T>(value);

        public void Simulate(InputActionPhase newPhase, object newValue)
        {
            if (!enabled)
            {
                return;
            }
            value = newValue;
            phase = newPhase;
            var context = new CallbackContext(this, newPhase);
            switch (newPhase)
            {
                case InputActionPhase.Started:
                    started?.Invoke(context);
                    break;
                case InputActionPhase.Performed:
                    performed?.Invoke(context);
                    break;
                case InputActionPhase.Canceled:
                    canceled?.Invoke(context);
                    phase = InputActionPhase.Waiting;
                    break;
            }
        }

        /// <summary>
        /// A stored value of a type that none of these cases convert reads as default here, unlike
        /// Unity, where ReadValue throws when the type asked for does not match the control's value
        /// type.
        /// </summary>
        internal static T Convert<T>(object v) where T : struct
        {
            switch (v)
            {
                case T t:
                    return t;
                case Vector3 v3 when typeof(T) == typeof(Vector2):
                    return (T)(object)(Vector2)v3;
                case Vector2 v2 when typeof(T) == typeof(Vector3):
                    return (T)(object)(Vector3)v2;
                case IConvertible c when typeof(IConvertible).IsAssignableFrom(typeof(T)):
                    return (T)System.Convert.ChangeType(c, typeof(T));
                default:
                    return default;
            }
        }

        public readonly struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputActionPhase phase) => (this.action, this.phase) = (action, phase);

            public InputAction action { get; }
            public InputActionPhase phase { get; }
        }
    }

    public class InputActionReference : ScriptableObject
    {
        private static readonly Dictionary<string, InputActionReference> named = new Dictionary<string, InputActionReference>();

        public InputActionReference(string actionName) : this(new InputAction(actionName))
        {
        }

        private InputActionReference(InputAction action)
        {
            this.action = action;
            name = action.name;
        }

        public InputAction action { get; }

        public static InputActionReference Create(InputAction action)
        {
            var r = new InputActionReference(action);
            if (action.name != null)
            {
                lock (named)
                {
                    named[action.name] = r;
                }
            }
            return r;
        }

        public static InputActionReference Named(string actionName)
        {
            lock (named)
            {
                if (!named.TryGetValue(actionName, out var r))
                {
                    named[actionName] = r = new InputActionReference(actionName);
                }
                return r;
            }
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool isDeviceActive => false;
        public static bool enabled { get; set; }
    }

    [Flags]
    public enum InputDeviceCharacteristics : uint
    {
        None = 0,
        HeadMounted = 1
    }

    public struct InputDevice
    {
        public bool isValid => false;
        public string name => null;
        public string manufacturer => null;
        public InputDeviceCharacteristics characteristics => InputDeviceCharacteristics.None;
    }

    public static class InputDevices
    {
        public static void GetDevices(List<InputDevice> inputDevices) => inputDevices.Clear();
    }
}

namespace UnityEngine.XR.Management
{
    public class XRLoader : ScriptableObject;

    public class XRManagerSettings : ScriptableObject
    {
        public XRLoader activeLoader => null;

        public IEnumerator InitializeLoader()
        {
            yield break;
        }

        public void StartSubsystems()
        {
        }

        public void StopSubsystems()
        {
        }

        public void DeinitializeLoader()
        {
        }
    }

    public class XRGeneralSettings : ScriptableObject
    {
        public static XRGeneralSettings Instance { get; } = new XRGeneralSettings();

        public XRManagerSettings Manager { get; } = new XRManagerSettings();
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        private Texture frame;

        public Texture texture => frame ??= new Texture { width = 1920, height = 1080 };

        public string url { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
