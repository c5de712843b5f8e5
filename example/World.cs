// The host's part of the game, as the Unity player and the phone would do it: it starts the game server stand-in on
// 127.0.0.1, points the engine stand-in at a data folder, builds the first scene (the LaunchGame object with its
// inspector values) and plays a person's fingers on the screen: tap, type, the back key, switching apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

public class World : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly List<string> Log = new List<string>();
    public event Action<string> Printed;
    public LaunchGame Launch { get; private set; }

    /// <summary>A running game server stand-in and an engine whose data lives in dataPath.</summary>
    public World(string dataPath, float simulatedStep = 0, GameServer.Server server = null)
    {
        Server = server ?? new GameServer.Server(null, Path.Combine(dataPath, "server.json"));
        if (server == null) Server.Start();
        Engine.PersistentDataPath = dataPath;
        Engine.SimulatedStep = simulatedStep;
        Engine.Logged += (type, message) =>
        {
            string line = (type == LogType.Log ? "" : type + ": ") + message;
            lock (Log) Log.Add(line);
            Printed?.Invoke(line);
        };
        Engine.Init();
    }

    /// <summary>The first scene: LaunchGame with the values its inspector holds.</summary>
    public void Start(Action<GameConfig> configure = null)
    {
        var go = new GameObject(AndroidDevice.LaunchObject);
        go.SetActive(false);
        Launch = go.AddComponent<LaunchGame>();
        Launch.developType = DevelopType.Debug;
        Launch.gameConfig = new GameConfig
        {
            ShowLog = true,
            RequestWeb = true,
            LoadEncryptionData = false,
            ServerUrl = Server.Url,
            WxApiUrl = Server.Url,
            QrCodeUrl = Server.Url,
        };
        Launch.skeletonDatas = Enumerable.Range(0, 3).Select(i => Resources.Load<SkeletonDataAsset>("SP/Customer" + i)).ToArray();
        configure?.Invoke(Launch.gameConfig);
        go.SetActive(true);
    }

    public bool Logged(string text)
    {
        lock (Log) return Log.Any(l => l.Contains(text));
    }

    /// <summary>
    /// The object at PATH: its first part names a shown view (MainView), or any active object (GameController);
    /// the rest is the path under it, where NAME#N is the Nth of the children named NAME.
    /// </summary>
    public GameObject Find(string path)
    {
        var parts = path.Split(new[] { '/' }, 2);
        Transform root = ShownViews().Where(v => v.Value.name == parts[0]).Select(v => v.Value).LastOrDefault();
        if (root == null)
        {
            var all = UnityEngine.Object.FindObjectsOfType<Transform>();
            root = all.FirstOrDefault(t => t.name == parts[0] && t.gameObject.activeInHierarchy);
        }
        if (root == null) return null;
        foreach (var part in parts.Length == 1 ? new string[0] : parts[1].Split('/'))
        {
            int hash = part.LastIndexOf('#');
            root = hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n) ? root.Find(part)
                : Named(root, part.Substring(0, hash)).ElementAtOrDefault(n - 1);
            if (root == null) return null;
        }
        return root.gameObject;
    }

    static IEnumerable<Transform> Named(Transform parent, string name) =>
        Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c != null && c.name == name);

    public bool Tap(string path) => Engine.Tap(Find(path));

    public bool Type(string path, string text)
    {
        var field = Find(path)?.GetComponent<InputField>();
        if (field == null || !field.gameObject.activeInHierarchy) return false;
        field.text = text;
        field.onEndEdit.Invoke(text);
        return true;
    }

    public IEnumerable<KeyValuePair<string, Transform>> ShownViews() =>
        UIManager.Inst._views.Where(v => v.Value != null && v.Value.gameObject.activeInHierarchy)
            .OrderBy(v => v.Value.parent.GetSiblingIndex()).ThenBy(v => v.Value.GetSiblingIndex()).ToList();

    public bool IsShown(string viewName) => ShownViews().Any(v => v.Value.name == viewName);

    /// <summary>Each shown view with its texts, buttons and input fields, the tutorial's overlay, and the floating tips.</summary>
    public string Views()
    {
        var sb = new StringBuilder();
        foreach (var view in ShownViews())
        {
            sb.AppendLine("[" + view.Value.name + "] " + view.Key);
            Describe(sb, view.Value);
        }
        // The tutorial's overlay on the UI canvas: its tip, its pointer GuideBtn and its GO panel.
        foreach (var guide in UnityEngine.Object.FindObjectsOfType<GuideController>())
        {
            sb.AppendLine("[" + guide.name + "]");
            Describe(sb, guide.transform);
        }
        foreach (var tip in Tips()) sb.AppendLine("tip: " + tip);
        return sb.ToString();
    }

    static bool Faded(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha == 0) return true;
        }
        return false;
    }

    /// <summary>What is under root, less a part that the game has faded out.</summary>
    static void Describe(StringBuilder sb, Transform root)
    {
        foreach (var t in root.GetComponentsInChildren<Transform>())
        {
            if (t == root || Faded(t)) continue;
            string path = PathUnder(t, root);
            var button = t.GetComponent<Button>();
            var input = t.GetComponent<InputField>();
            var text = t.GetComponent<Text>();
            if (button != null) sb.AppendLine("  " + path + " [button" + (button.IsInteractable() ? "" : ", not interactable") + "]");
            if (input != null) sb.AppendLine("  " + path + " [input] \"" + input.text + "\"");
            else if (text != null && text.text.Length > 0) sb.AppendLine("  " + path + ": " + text.text.Replace("\n", " "));
        }
    }

    public IEnumerable<string> Tips() =>
        UnityEngine.Object.FindObjectsOfType<TipMsgItem>().Select(t => t.transform.Find("TipText").GetComponent<Text>().text).ToList();

    static string PathUnder(Transform t, Transform root)
    {
        var names = new List<string>();
        for (; t != root; t = t.parent)
        {
            var same = Named(t.parent, t.name).ToList();
            names.Insert(0, same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name);
        }
        return string.Join("/", names);
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}
