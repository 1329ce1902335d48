using System;
using System.Collections.Generic;
using System.IO;
using Sfs2X.Entities.Data;
using UnityEngine;

public class CommonUtils : MonoBehaviour
{
    /// <summary>
    /// Get the first opening game timestamp
    /// </summary>
    /// <returns></returns>
    public static string GetFirstTimeStamp()
    {
        string timestamp = string.Empty;
        timestamp = PlayerPrefs.GetString(ConstantData.KEY_TIMESTAMP, string.Empty);

        if (string.IsNullOrEmpty(timestamp))
        {
            DateTime current = DateTime.UtcNow;
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

            // Both sides are UTC times, so the difference is the milliseconds since the
            // Unix epoch. For example, 1.5 s past the epoch gives "1500".
            TimeSpan timeSpan = current - epochStart;
            timestamp = ((long)timeSpan.TotalMilliseconds).ToString();
            PlayerPrefs.SetString(ConstantData.KEY_TIMESTAMP, timestamp);
        }
        return timestamp;
    }

    /// <summary>
    /// Get the current game timestamp
    /// </summary>
    /// <returns></returns>
    public static long getCurrentTimestamp()
    {
        long timestamp = 0;
        DateTime current = DateTime.UtcNow;
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0); ;

        TimeSpan timeSpan = current - epochStart;
        timestamp = (long)timeSpan.TotalMilliseconds;
        return timestamp;
    }
   

    /// <summary>
    /// Get the int array of Sfs Array
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public static int[] getIntArray(SFSArray array)
    {
        int[] list = new int[array.Size()];

        for(int i=0; i<array.Size(); i++)
        {
            list[i] = array.GetInt(i);
        }

        return list;
    }

    /// <summary>
    /// Get the List of Sfs Array
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public static List<int> getListInt(SFSArray array)
    {
        int[] list = new int[array.Size()];

        for (int i = 0; i < array.Size(); i++)
        {
            list[i] = array.GetInt(i);
        }

        return new List<int>(list);
    }

    /// <summary>
    /// Get index max money of musty
    /// </summary>
    /// <param name="money">
    /// </param>
    /// <returns></returns>
    public static int getIndexMustyMax(long money)
    {
        int index = 0;
        if(money>=HiloUtils.listMoneyMusty[HiloUtils.listMoneyMusty.Count- 1])
        {
            index = HiloUtils.listMoneyMusty.Count - 1;
            return index;
        }
        for(int i=0; i<HiloUtils.listMoneyMusty.Count-1; i++)
        {
            if (money >= HiloUtils.listMoneyMusty[i] && money < HiloUtils.listMoneyMusty[i+1])
            {
                index = i;
            }
        }

        return index;
    }

    /// <summary>
    /// Get System language
    /// </summary>
    /// <returns></returns>
    public static string GetLanguage()
    {
        string language = ConstantData.EN_LANG;
        try
        {
            AndroidJavaClass c = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject l = c.CallStatic<AndroidJavaObject>("getDefault");
            language = l.Call<string>("getLanguage");

            return language;
        }
        catch (Exception)
        {
        }

        return language;
    }

    /// <summary>
    /// On Android, returns the first listed directory that exists, or an empty string if none does.
    /// Other platforms use persistentDataPath.
    /// </summary>
    public static string getAndroidInternalFilesDir()
    {
        String[] storageDirectories = new[]
        {
        "/mnt/sdcard",
        "/sdcard",
         "/storage/sdcard0",
        "/storage/sdcard1"
      };

        if (Application.platform == RuntimePlatform.Android)
        {
            for (int i = 0; i < storageDirectories.Length; i++)
            {
                if (Directory.Exists(storageDirectories[i]))
                    return storageDirectories[i];
            }
        }
        else
        {
            return Application.persistentDataPath;
        }

        return string.Empty;
    }

    /// <summary>
    /// Base payload carrying the app identifier and version. Callers can add their own keys to the
    /// returned object.
    /// </summary>
    public static SFSObject SFSDataParam()
    {
        SFSObject param = new SFSObject();
        param.PutUtfString("identifier", Application.identifier);
        param.PutUtfString("clientVersion", Application.version);
        return param;
    }
}
