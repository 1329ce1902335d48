using UnityEngine;

/// <summary>
/// The engine's scene files, as a table: each scene's root components and the few inspector values a
/// scene must carry. The engine stand-in builds a scene from here; its placeholders stand for the rest.
/// </summary>
public static class SceneTable
{
    public static void Register()
    {
        PlayerLoop.AddScene("AwakeScene", () => { Add<PreloadDataScript>(); Add<PopupHelper>(); });
        PlayerLoop.AddScene("LoginScene", () => Add<LoginController>());
    }

    private static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
