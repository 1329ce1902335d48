// Stand-in for WebViewObject, the web view component of the unity-webview plugin: a web view is a
// renderer, so no page is loaded or shown and no callback fires; it keeps the URL asked for and the
// visibility.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string Url { get; private set; }
    public bool Visibility { get; private set; }

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null,
        Action<string> ld = null, bool enableWKWebView = false)
    {
    }

    public void LoadURL(string url)
    {
        Url = url;
    }

    public void EvaluateJS(string js)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
        Visibility = v;
    }
}
