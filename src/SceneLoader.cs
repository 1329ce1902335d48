/*
 * Loads scenes either directly or, when the static IsSceneLoader flag is set, through a temporary
 * overlay canvas. The overlay fades to opaque, switches scene, then fades back out and destroys
 * itself. LoadScene builds that object with a CanvasGroup and an Image, fills in its fade settings
 * and calls StartLoader, which keeps the object alive across the load and starts the fade
 * coroutine. The sceneLoaded hook, registered in OnEnable, starts a second pass with isFadeIn set
 * so alpha falls to zero. OnGUI draws a rotating loading texture while loading is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    private static readonly float DEFAULT_ALPHA = 1.0f;
    private static bool IsSceneLoader;

    public bool loading; //is loading, draw rotate cirlce
    public Texture loadingTexture;
    public float rotAngle;//rotate angle for loading circle

    [HideInInspector]
    public bool start;
    [HideInInspector]
    public float fadeSpeed;
    [HideInInspector]
    public string fadeScene;
    [HideInInspector]
    public Color fadeColor;
    [HideInInspector]
    public bool isFadeIn; //is fadein or fadeout

    private CanvasGroup myCanvas;
    public Image bg;//black background

    float lastTime;
    /// <summary>
    /// Guards the scene switch so it fires once, even though the coroutine keeps running at full
    /// alpha.
    /// </summary>
    bool startedLoading; //check for call scene change once

    public Camera _cam;
    public float size = 125.0f;  //size of loading circle
    public float rotSpeed = 300.0f;  //speed of rotate the loading circle

    [HideInInspector]
    public float alpha = DEFAULT_ALPHA;

    public static void LoadScene(string scene, Color col, float speed)
    {
        if (IsSceneLoader)
        {
            GameObject loaderObj = new GameObject("SceneLoader");
            Canvas canvas = loaderObj.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.worldCamera = Camera.main;
            // AddComponent runs Awake and OnEnable at once, so the sceneLoaded handler is hooked
            // before any load starts.
            loaderObj.AddComponent<SceneLoader>();   //Add scene management script
            loaderObj.AddComponent<CanvasGroup>();   //add canvs group for fading
            loaderObj.AddComponent<Image>();         //Add image / background

            SceneLoader loader = loaderObj.GetComponent<SceneLoader>();
            loader.fadeSpeed = speed;
            loader.fadeScene = scene;
            loader.fadeColor = col;
            loader.start = true;
            loader.StartLoader();
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }

    public static void LoadScene(string scene)
    {
        LoadScene(scene, Color.white, ConstantData.FADING_TIME);
    }

    void Start()
    {
        if (IsSceneLoader)
        {
            loadingTexture = Resources.Load<Texture>("Textures/Loading/loading3");
            bg.sprite = Resources.Load<Sprite>("Textures/Loading/bg");
        }
    }

    void Update()
    {
        if (loading)
        {
            rotAngle += rotSpeed * Time.deltaTime;     //update rotate angle
        }
    }

    void OnGUI()
    {
        if (loading && IsSceneLoader)
        {
            Vector2 pivot = new Vector2(Screen.width / 2, Screen.height / 2);
            GUIUtility.RotateAroundPivot(rotAngle % 360, pivot);
            GUI.DrawTexture(new Rect((Screen.width - size) / 2, (Screen.height - size) / 2, size, size), loadingTexture);
        }
    }

    void StartLoader()  //call when load start
    {
        // Without DontDestroyOnLoad the overlay would be destroyed along with the old scene and
        // never fade out.
        DontDestroyOnLoad(gameObject);  // makr loader can't destroy on load
        if (transform.GetComponent<CanvasGroup>())  //get Cnavas Group
        {
            myCanvas = transform.GetComponent<CanvasGroup>();
        }
        if (transform.GetComponentInChildren<Image>()) //get Image
        {
            bg = transform.GetComponent<Image>();
            bg.color = fadeColor;
        }
        if (myCanvas && bg)
        {
            myCanvas.alpha = DEFAULT_ALPHA;
            StartCoroutine(LoadScene());
        }
    }


    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(LoadScene());
        loading = false;
        isFadeIn = true;
    }

    /// <summary>
    /// Moves alpha by fadeSpeed times delta toward 0 or 1 and clamps it; any other target returns
    /// alpha unchanged. Example: fadeSpeed 2, delta 0.1 and alpha 0.5 give 0.7 toward 1 and 0.3
    /// toward 0.
    /// </summary>
    float NewAlpha(float delta, int to, float currAlpha)
    {
        switch (to)
        {
            case 0: currAlpha -= fadeSpeed * delta; if (currAlpha <= 0) currAlpha = 0; break;
            case 1: currAlpha += fadeSpeed * delta; if (currAlpha >= 1) currAlpha = 1; break;
        }
        return currAlpha;
    }


    IEnumerator LoadScene()
    {
        while (!start)
        {
            yield return null;
        }

        lastTime = Time.time;
        float coDelta = lastTime;
        while (true)
        {
            // Delta is measured since the previous iteration, not since the fade began, so each
            // step is frame-sized.
            coDelta = Time.time - lastTime;
            if (!isFadeIn)
            {
                alpha = NewAlpha(coDelta, 1, alpha);//call new alpha for custom fade in fade out speed
                // alpha starts at DEFAULT_ALPHA of 1, so the first pass clamps to 1 and loads
                // fadeScene immediately.
                if (alpha == 1.0f && !startedLoading)
                {
                    startedLoading = true;
                    SceneManager.LoadScene(fadeScene);
                }
            }
            else
            {
                alpha = NewAlpha(coDelta, 0, alpha);
                // An exact 0 is reachable because NewAlpha clamps, and it ends the loop and leads
                // to Destroy.
                if (alpha == 0) break;
            }
            lastTime = Time.time;
            myCanvas.alpha = alpha;
            yield return null;
        }
        Destroy(gameObject);  // loader is no longer in use
        yield return null;
    }
}
