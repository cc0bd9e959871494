// Stand-in for the unity-webview plugin: it shows nothing; it records the URL it was asked to load,
// its margins and visibility. Pages send no messages to the Init callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WebViewObject : MonoBehaviour
{
    Action<string> callback;

    public string Url { get; private set; }
    public readonly List<string> LoadedUrls = new List<string>();
    public bool Visible { get; private set; }
    public int[] Margins { get; private set; } = new int[4];

    public void Init(Action<string> cb) { callback = cb; }

    public void LoadURL(string url)
    {
        Url = url;
        LoadedUrls.Add(url);
    }

    public void SetMargins(int left, int top, int right, int bottom) { Margins = new[] { left, top, right, bottom }; }

    public void SetVisibility(bool v) { Visible = v; }
}
