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
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", "");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);

        private static void Write(LogType type, string message, string stackTrace)
        {
            var prefix = type switch
            {
                LogType.Warning => "Warning: ",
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

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        LinuxPlayer = 13,
        Android = 11,
        IPhonePlayer = 8
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string companyName => "TourCompany";
        public static string productName => "VirtualTour";
        public static string version => "1.0.0";
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath => DataPath("persistent");
        public static string temporaryCachePath => DataPath("cache");
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineLoop.QuitRequested = true;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        private static string DataPath(string sub)
        {
            var root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            var path = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "unity-standin") : root, sub);
            Directory.CreateDirectory(path);
            return path;
        }
    }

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
        public static float dpi => 96f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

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
            fullScreen = true;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get; private set; }
        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out var f) && f == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // Stand-in only: the host moves the mouse.
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        // Stand-in only: the host sets how many fingers touch the screen.
        public static void SetTouchCount(int count) => touchCount = count;

        // Stand-in only: the key goes down in the next frame (GetKeyDown true for that one frame) and stays held until ReleaseKey.
        public static void HoldKey(KeyCode key)
        {
            held.Add(key);
            downFrame[key] = Time.frameCount + 1;
        }

        // Stand-in only: the key goes up in the next frame.
        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
            upFrame[key] = Time.frameCount + 1;
        }

        // Stand-in only: down for the next frame, then up the frame after.
        public static void PressKey(KeyCode key)
        {
            HoldKey(key);
            var frame = Time.frameCount + 1;
            EngineLoop.AddPerFrame(() =>
            {
                if (Time.frameCount < frame)
                {
                    return true;
                }
                ReleaseKey(key);
                return false;
            });
        }

        internal static void Reset()
        {
            held.Clear();
            downFrame.Clear();
            upFrame.Clear();
            mousePosition = Vector3.zero;
            touchCount = 0;
        }
    }

    public static class GUI
    {
        public static bool Toggle(Rect position, bool value, string text) => value;

        public static void Label(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text) => false;
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;
        private volatile bool done;

        public bool isDone => done;
        public float progress => done ? 1f : 0f;

        // Raised on the main thread when the operation ends; added after the end, it runs at the next frame.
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
