// Stand-in for the Kogarasi web view plug-in: the page is not drawn; the behaviour remembers the page it was told
// to load, its margins and whether it is shown, and the scripts it was asked to run.
using System.Collections.Generic;
using UnityEngine;

namespace Kogarasi.WebView
{
    public interface IWebView
    {
        void Init(string name);
        void Term();
        void SetMargins(int left, int top, int right, int bottom);
        void SetVisibility(bool state);
        void LoadURL(string url);
        void EvaluateJS(string js);
    }
}

public class WebViewBehavior : MonoBehaviour
{
    public string url { get; private set; }
    public bool visibility { get; private set; }
    public int[] margins { get; private set; } = new int[4];
    public readonly List<string> scripts = new List<string>();

    public void LoadURL(string url) => this.url = url;
    public void SetMargins(int left, int top, int right, int bottom) => margins = new[] { left, top, right, bottom };
    public void SetVisibility(bool state) => visibility = state;
    public void EvaluateJS(string js) => scripts.Add(js);
}
