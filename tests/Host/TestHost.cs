using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using UnityEngine;
using Zenject;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the program as a user does: the stand-in server on this machine, a fresh data
    /// folder, the scene, and frames until the lobby shows.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        private static ToursServer.Server server;
        private static string home;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void SetFolders()
        {
            // AppPath is worked out once a process, under these folders.
            home = Path.Combine(Path.GetTempPath(), "tour-tests", Environment.ProcessId.ToString());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(home, "local")).FullName);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(home, "config")).FullName);
        }

        public DiContainer Container { get; private set; }

        public static TestHost Start(bool withServer = true)
        {
            // The app's folders stand under the tests' own home alone.
            Directory.Delete(Path.Combine(home, "local"), true);
            Directory.CreateDirectory(Path.Combine(home, "local"));
            if (withServer)
                StartServer();
            else
                StopServer();
            var host = new TestHost();
            host.Boot();
            return host;
        }

        public static void StartServer()
        {
            if (server != null)
                return;
            // Binding port 0 lets the system pick a free port, which is released again so the
            // server can take it; UNITY_HOST_MAP then points both tour domains at that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            server = new ToursServer.Server();
            server.Start(port);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP",
                $"tours-ru.example=http://127.0.0.1:{port};tours-com.example=http://127.0.0.1:{port}");
        }

        public static void StopServer()
        {
            server?.Stop();
            server = null;
        }

        private void Boot()
        {
            EngineLoop.Reset();
            EngineLoop.Init();
            Scene.Build();
            Container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
            // Returns once the lobby is on screen or after the ten-second default.
            Until(() => Screen().Contains("LobbyNavigator"));
        }

        public T Resolve<T>() => Container.Resolve<T>();

        public void Do(params string[] commands)
        {
            foreach (var command in commands)
                Xunit.Assert.Equal("", Run(command));
        }

        public void Shows(string text, bool shown = true) =>
            Xunit.Assert.True(Until(() => Screen().Contains(text) == shown), $"{(shown ? "no" : "still")} {text} in:\n{Screen()}");

        public void SignIn(string password = "anna-pass") =>
            Do("click ButtonsBarView ClickSignIn", "type Login anna@example.com", $"type Password {password}",
                "click AuthDesktopView ClickLogin");

        public bool Until(Func<bool> condition, float timeoutSeconds = 10f) => EngineLoop.RunUntil(condition, timeoutSeconds);

        public void Frames(int count) => EngineLoop.RunFrames(count);

        public string Screen() => Commands.Screen();

        /// <summary>
        /// The callback lets a command such as wait run the engine loop for the seconds it asks
        /// for.
        /// </summary>
        public string Run(string command) => Commands.Run(command, seconds => EngineLoop.RunFor(seconds));

        public T Find<T>() where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);

        /// <summary>
        /// Quits and starts again on the same data folder.
        /// </summary>
        public void Restart()
        {
            // Boot resets the loop and builds the scene again, but unlike Start it does not wipe
            // the data folder, so saved data survives.
            Application.Quit();
            Boot();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }
    }
}
