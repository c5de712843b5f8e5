// Each test plays in a world of its own: the game, the engine stand-in and the server stand-in are loaded afresh
// into their own load context (the game keeps its state in statics, as a Unity game does), on a thread of their
// own, with a fresh data folder and a simulated clock.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;

[assembly: Xunit.CollectionBehavior(MaxParallelThreads = 2)]

static class Isolated
{
    // The worlds' servers, web requests and SDK callbacks run on the thread pool; two worlds at once on a small
    // machine would otherwise wait seconds for a pool thread while their clocks run on.
    static Isolated() => ThreadPool.SetMinThreads(64, 64);

    sealed class Context : AssemblyLoadContext
    {
        readonly string dir = AppContext.BaseDirectory;
        public Context() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(dir, name.Name + ".dll");
            if (name.Name.StartsWith("xunit") || !File.Exists(file)) return null;
            return LoadFromAssemblyPath(file);
        }
    }

    /// <summary>Runs body (a lambda that captures nothing) in a fresh world.</summary>
    public static void Run(Action body)
    {
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                var context = new Context();
                var asm = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
                var type = asm.GetType(body.Method.DeclaringType.FullName, true);
                var target = body.Target == null ? null : Activator.CreateInstance(type, true);
                type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(target, null);
            }
            catch (TargetInvocationException e) { failure = e.InnerException; }
            catch (Exception e) { failure = e; }
        }, 16 * 1024 * 1024);
        thread.Start();
        thread.Join();
        if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
    }

    /// <summary>
    /// A new player who logged in with WeChat from the start, with the tutorial skipped unless asked for, on the game
    /// screen with its stalls ready.
    /// </summary>
    public static World PlayingWorld(System.Action<GameServer.Settings> settings = null, bool tutorial = false, string name = null)
    {
        var world = NewWorld(name: name);
        settings?.Invoke(world.Server.Settings);
        world.Start(config => config.NotGuide = !tutorial);
        Xunit.Assert.True(UnityEngine.Engine.RunUntil(() => world.IsShown("MainView")));
        world.Tap("MainView/WeiXInLogin");
        Xunit.Assert.True(UnityEngine.Engine.RunUntil(() => world.IsShown("GameView") && Fram.Global.Inst.IsInitAnimals && !world.IsShown("GameLoadingView"), 60));
        return world;
    }

    /// <summary>
    /// A world on a fresh temporary data folder with a simulated clock; a named one is the same phone and server in
    /// each Isolated.Run of this test run, so a later one is a restart.
    /// </summary>
    public static World NewWorld(GameServer.Server server = null, string name = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "foodstall-test-" + (name == null ? Guid.NewGuid().ToString("N") : name + "-" + Environment.ProcessId));
        Directory.CreateDirectory(dir);
        return new World(dir, 1 / 30f, server);
    }
}
