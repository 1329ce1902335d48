using UnityEngine;

/// <summary>
/// The table's action sounds, played only while the saved music switch is on.
/// </summary>
public class ShanAudioManager : MonoBehaviour
{
    public static ShanAudioManager Instance;

    public AudioSource source_action;
    public AudioClip soundClickBT;
    public AudioClip soundFlipCard;

    void Awake()
    {
        Instance = this;
    }

    public void startSoundActionClickBTOneShot()
    {
        playOneShot(soundClickBT);
    }

    public void startSoundActionFlipCardOneShot()
    {
        playOneShot(soundFlipCard);
    }

    void playOneShot(AudioClip clip)
    {
        if (PlayerPrefs.GetInt("SELRILIA.Music") == ConstantData.SWITCH_ON)
        {
            source_action.PlayOneShot(clip);
        }
    }
}
