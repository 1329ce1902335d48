/*
 * Shows the game rules page in a native web view over the scene. Init sets up the WebViewObject
 * hidden, sizes its margins from the screen width and starts loading the page. OnShowRuleGame and
 * onCloseWedView toggle visibility and move canvasMain; they share isWebviewShowing and a canTouch
 * lock that a half-second coroutine releases. Update closes the view when a press lands where no
 * 2D collider sits.
 */
using System;
using System.Collections;
using UnityEngine;

public class RuleGameManager : MonoBehaviour
{
    private WebViewObject webViewObject;
    public GameObject canvasMain;
    public BoxCollider2D boxCollider2dWebView;
    private Vector2 hidePos;
    private int webviewWidth;
    public string defaultUrlRule = "http://rules.example/rules/shankomee/shankoemeeenglish.html";
    public string keyRuleGame;

    private bool isWebviewShowing = false;

    private bool canTouch = true;

    void Start()
    {
        StartCoroutine(Init());
    }

    void Update()
    {
        // A touch counts only in its Began phase and only when its deltaTime exceeds half of the
        // frame's deltaTime.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began &&
            Input.touches[0].deltaTime > Time.deltaTime / 2.0f)
        {
            processTouchOnDown(Input.touches[0].position);
        }

        if (Input.GetMouseButtonDown(0))
        {
            processTouchOnDown(Input.mousePosition);
        }
    }

    IEnumerator Init()
    {
        webViewObject = GetComponent<WebViewObject>();
        webViewObject.Init((msg) => { },
            transparent: false,
            ua: "",
            err: (msg) => { },
            ld: (msg) =>
            {
                // After each page load, this runs JavaScript that sends the browser user agent
                // back through the message callback, which ignores it.
                webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
            },
            enableWKWebView: true
        );

        // The margin in pixels is Screen.width / 1280 * 100 and is applied to all four sides: a
        // 1920-wide screen gives 150, a 1280-wide one gives 100.
        float ratio = (float)Screen.width;
        ratio = ratio / 1280f;
        ratio *= 100f;
        int up = (int) ratio;
        int down = (int) ratio;
        int left = (int) ratio*1;
        int right = (int) ratio;
        Vector2 pivotPos = new Vector2(Screen.width - webviewWidth, 0);
        webViewObject.SetMargins(up, down, left, right);
        // The page loads while the view is hidden.
        webViewObject.SetVisibility(false);
        onLoadRuleGame();
        yield break;
    }

    void onLoadRuleGame()
    {
        string url = string.Empty;
        // The localized URL for keyRuleGame is used when the text table is initialized and
        // contains the key; a missing key, an uninitialized table or an empty mapped value falls
        // back to defaultUrlRule.
        if (TextLanguageManager.IsInitialized && TextLanguageManager.MapText.ContainsKey(keyRuleGame))
        {
            url = TextLanguageManager.MapText[keyRuleGame];
            StartCoroutine(LoadUrl(url));
        }
        if (string.IsNullOrEmpty(url))
        {
            url = defaultUrlRule;
            StartCoroutine(LoadUrl(url));
        }
    }

    public void OnShowRuleGame()
    {
        // canTouch blocks a second toggle until WaitToReToogle releases it 0.5 s later.
        if (!isWebviewShowing && canTouch)
        {
            canTouch = false;
            canvasMain.transform.position = Vector3.zero;
            webViewObject.SetVisibility(true);
            isWebviewShowing = true;
            StartCoroutine(WaitToReToogle());
        }
    }

    public void onCloseWedView()
    {
        if (isWebviewShowing && canTouch)
        {
            canTouch = false;
            Vector3 posHide = Vector3.zero;
            // Hiding moves canvasMain to y = 30 world units, and showing puts it back at the
            // origin.
            posHide.y += 30;
            canvasMain.transform.position = posHide;
            isWebviewShowing = false;
            StartCoroutine(WaitToReToogle());
            webViewObject.SetVisibility(false);
        }
    }

    IEnumerator WaitToReToogle()
    {
        // This is a realtime wait, so the 0.5 s lock runs out even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);
        canTouch = true;
    }

    /// <summary>
    /// http(s) URLs load directly. Anything else is treated as a local page: its .jpg and .js
    /// siblings, where present, are copied from StreamingAssets to persistent data first, and
    /// .html comes last so the page loads only after its assets are there.
    /// </summary>
    IEnumerator LoadUrl(string Url)
    {
        if (Url.StartsWith ("http")) {
            // Spaces are encoded as %20; other characters pass through unchanged.
            webViewObject.LoadURL (Url.Replace (" ", "%20"));
        }
        else {
            var exts = new string[]{
                ".jpg",
                ".js",
                ".html"  // should be last
            };
            foreach (var ext in exts) {
                // Each sibling is found by swapping the extension: for "rules/a.html" it tries
                // "rules/a.jpg", then "rules/a.js", then "rules/a.html".
                var url = Url.Replace (".html", ext);
                var src = System.IO.Path.Combine (Application.streamingAssetsPath, url);
                var dst = System.IO.Path.Combine (Application.persistentDataPath, url);
                byte[] result = null;
                // A streamingAssetsPath that contains "://" cannot be read with System.IO, so the
                // bytes come through WWW instead.
                if (src.Contains ("://")) {  // for Android
                    var www = new WWW (src);
                    yield return www;
                    result = www.bytes;
                }
                else {
                    if (ext != ".html" && !System.IO.File.Exists (src)) {
                        continue;
                    }
                    result = System.IO.File.ReadAllBytes (src);
                }
                System.IO.File.WriteAllBytes (dst, result);
                if (ext == ".html") {
                    webViewObject.LoadURL ("file://" + dst.Replace (" ", "%20"));
                    break;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator AnimationMove(Vector3 posDes, float speed)
    {
        float time = 0.0f;
        while (time <= 1.0f)
        {
            time += Time.deltaTime;
            Vector3 posNext = Vector3.MoveTowards(transform.position, posDes, speed * Time.deltaTime);
            this.transform.position = posNext;
            yield return new WaitForEndOfFrame();
        }
    }

    private void processTouchOnDown(Vector2 posTouch)
    {
        Vector2 posTouchWorld = Camera.main.ScreenToWorldPoint(posTouch);
        // The one-slot buffer reports at most one collider. Any collider under the point keeps the
        // view open, and only a press on empty space closes it.
        Collider2D[] cols = new Collider2D[1];

        int colsFound = Physics2D.OverlapPointNonAlloc(posTouchWorld, cols);
        if (colsFound > 0)
        {
        }
        else
        {
            onCloseWedView();
        }
    }
}
