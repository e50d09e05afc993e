// Stand-in for Unity's static services (UnityEngine): Debug, Application, Screen, Input, GUI, AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", "");
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        private static void Write(LogType type, string message, string stackTrace)
        {
            var prefix = type switch
            {
                LogType.Error => "Error: ",
                LogType.Exception => "Exception: ",
                _ => ""
            };
            Console.WriteLine(prefix + message + (type == LogType.Exception && stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            if (EngineLoop.OnMainThread || EngineLoop.mainThreadId < 0)
            {
                Application.RaiseLog(message, stackTrace, type);
            }
            else
            {
                EngineLoop.Post(() => Application.RaiseLog(message, stackTrace, type));
            }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed strings here, where Unity reads both from the project's player settings.
        /// </summary>
        public static string companyName => "TourCompany";
        public static string productName => "VirtualTour";

        public static void Quit() => EngineLoop.QuitRequested = true;

        /// <summary>
        /// Only prints the address, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen,
        FullScreenWindow,
        MaximizedWindow,
        Windowed
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;

        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            width = w;
            height = h;
            fullScreenMode = mode;
            fullScreen = mode != FullScreenMode.Windowed;
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = false;
            fullScreenMode = FullScreenMode.Windowed;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;

        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static void PressKey(KeyCode key) => downFrame[key] = Time.frameCount + 1;

        internal static void Reset()
        {
            downFrame.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Immediate mode: a toggle flips when a left click lands in its rect in that frame; the labels
    /// of the last frame are kept for the screen.
    /// </summary>
    public static class GUI
    {
        private static Vector2? click;

        public static List<string> Labels { get; } = new List<string>();

        /// <summary>
        /// A left click at a mouse position (y up, as Input's), seen by the next frame's OnGUI.
        /// </summary>
        public static void Click(Vector2 mousePosition) => click = new Vector2(mousePosition.x, Screen.height - mousePosition.y);

        public static bool Toggle(Rect position, bool value, string text) => click is Vector2 c && position.Contains(c) ? !value : value;

        public static void Label(Rect position, string text) => Labels.Add(text);

        internal static void Frame(Action onGui)
        {
            Labels.Clear();
            onGui();
            click = null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;
        private volatile bool done;

        public bool isDone => done;

        public event Action<AsyncOperation> completed
        {
            add
            {
                lock (this)
                {
                    if (!done)
                    {
                        completedHandlers += value;
                        return;
                    }
                }
                EngineLoop.Post(() => value(this));
            }
            remove
            {
                lock (this)
                {
                    completedHandlers -= value;
                }
            }
        }

        internal void Complete()
        {
            Action<AsyncOperation> handlers;
            lock (this)
            {
                done = true;
                handlers = completedHandlers;
                completedHandlers = null;
            }
            if (handlers != null)
            {
                EngineLoop.Post(() => handlers(this));
            }
        }
    }
}
