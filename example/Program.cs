using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: loads the scene, runs the frame loop in real time and carries out the
    /// commands read from standard input until quit (or the input ends).
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            EngineLoop.Init();
            Scene.Build();
            while (!EngineLoop.QuitRequested)
            {
                EngineLoop.RunFor(1f / 60f, true);
                while (!EngineLoop.QuitRequested && lines.TryTake(out var line))
                {
                    var printed = Commands.Run(line, seconds => EngineLoop.RunFor(seconds, true));
                    if (printed.Length > 0)
                        Console.Write(printed.EndsWith("\n") ? printed : printed + "\n");
                }
            }
            return 0;
        }
    }
}
