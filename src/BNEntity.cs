using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A lobby banner from the popup config (JSON names).
/// </summary>
[Serializable]
public class BNEntity
{
    public int isShow;
    public string imgUrl = string.Empty;
    public string action = string.Empty;
    public string uLink = string.Empty;
    public float w;
    public float h;

    /// <summary>
    /// The cached image file, named after the image URL.
    /// </summary>
    public string PathLocal()
    {
        return Path.Combine(Application.persistentDataPath, "bn_" + EncodeUtils.MD5Hash(imgUrl) + ".png");
    }

    /// <summary>
    /// Width over height, 1 when the height is not given.
    /// </summary>
    public float GetImgScale()
    {
        return h > 0 ? w / h : 1f;
    }
}
