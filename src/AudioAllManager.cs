/*
 * A single audio player that lives across scene loads: Instance builds it on first access, Awake
 * records it and reads the saved music switch, and playSoundOneShot plays a clip only while that
 * switch is on.
 */
using UnityEngine;

/// <summary>
/// Kept across scenes; created on first use. Plays one-shot sounds while audio is on.
/// </summary>
public class AudioAllManager : MonoBehaviour
{
    private static AudioAllManager s_Instance;

    public AudioSource audioSource;

    public bool IsAudioOn { get; set; }

    public static AudioAllManager Instance
    {
        get
        {
            // AddComponent runs Awake at once, which sets s_Instance before the return.
            if (s_Instance == null)
            {
                new GameObject("AudioAllManager").AddComponent<AudioAllManager>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        s_Instance = this;
        IsAudioOn = PlayerPrefs.GetInt("SELRILIA.Music") == ConstantData.SWITCH_ON;
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void playSoundOneShot(AudioClip clip)
    {
        if (IsAudioOn)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
