// Stand-in for WebViewObject, the web view component of the unity-webview plugin: a web view is a
// renderer, so no page is loaded or shown and no callback fires; it keeps the callbacks, the URL
// asked for, the margins, the visibility and the scripts handed to EvaluateJS.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public Action<string> Callback { get; private set; }
    public Action<string> ErrorCallback { get; private set; }
    public Action<string> LoadedCallback { get; private set; }
    public string Url { get; private set; }
    public bool Visibility { get; private set; }
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }
    public List<string> EvaluatedJS { get; } = new List<string>();

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null,
        Action<string> ld = null, bool enableWKWebView = false)
    {
        Callback = cb;
        ErrorCallback = err;
        LoadedCallback = ld;
    }

    public void LoadURL(string url)
    {
        Url = url;
    }

    public void EvaluateJS(string js)
    {
        EvaluatedJS.Add(js);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left;
        MarginTop = top;
        MarginRight = right;
        MarginBottom = bottom;
    }

    public void SetVisibility(bool v)
    {
        Visibility = v;
    }

    public bool GetVisibility()
    {
        return Visibility;
    }
}
