using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloaded textures by key (GameItemController's game icons).
/// </summary>
public static class TextureManager
{
    public static bool IsInitialized;

    public static Dictionary<string, Texture2D> MapTexture = new Dictionary<string, Texture2D>();
}
