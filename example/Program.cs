// The start: runs the game in real time and reads typed commands that do what a finger does (README.md).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        // The first argument, or a foodstall folder under the temp path; CreateDirectory is a
        // no-op if it exists.
        string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "foodstall");
        Directory.CreateDirectory(data);
        using (var world = new World(data))
        {
            // Every engine log line goes to the console.
            world.Printed += Console.WriteLine;
            Console.WriteLine("server stand-in at " + world.Server.Url + ", data in " + data);
            world.Start();

            var commands = new BlockingCollection<string>();
            // ReadLine blocks, so a background thread feeds the queue and queues quit at end of
            // input to end the loop.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            // Commands wait until Time.time reaches this while frames go on: "wait 2" at time 5
            // holds them until 7.
            float waitUntil = 0;
            while (!Engine.HasQuit)
            {
                Engine.Frame();
                Thread.Sleep(15);
                // At most one command per frame of about 15 ms.
                if (Time.time < waitUntil || !commands.TryTake(out var command)) continue;
                // At most three parts, so TEXT keeps its spaces: "type A/B hi there" gives type,
                // A/B and "hi there".
                var parts = command.Trim().Split(new[] { ' ' }, 3);
                switch (parts[0])
                {
                    case "": break;
                    case "views": Console.Write(world.Views()); break;
                    // The path is everything after "tap ", spaces included.
                    case "tap": Console.WriteLine(parts.Length > 1 && world.Tap(command.Trim().Substring(4)) ? "tapped" : "nothing to tap there"); break;
                    case "type": Console.WriteLine(parts.Length > 2 && world.Type(parts[1], parts[2]) ? "typed" : "no input field there"); break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1])); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    // Invariant culture, so "0.5" parses alike in every locale.
                    case "wait": waitUntil = Time.time + float.Parse(parts[1], CultureInfo.InvariantCulture); break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine("commands: views, tap PATH, type PATH TEXT, key Escape, pause, resume, wait SECONDS, quit"); break;
                }
            }
            Console.WriteLine("game quit");
        }
        return 0;
    }
}
