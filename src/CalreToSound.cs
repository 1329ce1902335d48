/*
 * Plays background music and action sounds through two AudioSources, gated by one on/off flag. At
 * Start the flag comes from a saved PlayerPrefs integer compared against ConstantData.SWITCH_ON.
 * Switching the flag also starts or stops the background loop and copies the state to
 * AudioAllManager. The named start methods map game events to clips, choosing single or looping
 * playback.
 */
using UnityEngine;

public class CalreToSound : MonoBehaviour
{
    public AudioSource AudioSourceBg;
    public AudioSource AudioSourceAction;

    public AudioClip Fold;
    public AudioClip DistributedCards;
    public AudioClip Click;
    public AudioClip Flip;
    public AudioClip MoveChip;

    /// <summary>
    /// Only switchBgSound changes this flag; while it is false, PlaySingle and PlayLoop do nothing.
    /// </summary>
    private bool isAudioOn = true;

    void Start()
    {
        onChangeOnOffSound();
    }

    public void onChangeOnOffSound()
    {
        // Any stored value other than SWITCH_ON turns all sound off.
        if (PlayerPrefs.GetInt("SELRILIA.Music") == ConstantData.SWITCH_ON)
        {
            switchBgSound(true);
        }
        else
        {
            switchBgSound(false);
        }
    }

    public void switchBgSound(bool isOn)
    {
        isAudioOn = isOn;
        if (isAudioOn)
        {
            this.AudioSourceBg.loop = true;
            this.AudioSourceBg.Play();
        }
        else
        {
            this.AudioSourceBg.loop = false;
            this.AudioSourceBg.Stop();
            // Turning sound off also cuts any action sound already playing, not just the
            // background loop.
            this.AudioSourceAction.Stop();
        }
        AudioAllManager.Instance.IsAudioOn = isAudioOn;
    }

    public void stopSoundAction()
    {
        AudioSourceAction.loop = false;
        AudioSourceAction.Stop();
    }

    /// <summary>
    /// PlaySingle leaves the loop setting untouched, so after a PlayLoop the action source keeps
    /// looping until stopSoundAction clears it.
    /// </summary>
    public void PlaySingle(AudioClip audioClip)
    {
        if (isAudioOn)
        {
            // Assigning a new clip replaces whatever the action source was playing, so only one
            // action sound plays at a time.
            AudioSourceAction.clip = audioClip;
            AudioSourceAction.Play();
        }
    }

    public void PlayLoop(AudioClip audioClip)
    {
        if (isAudioOn)
        {
            AudioSourceAction.clip = audioClip;
            AudioSourceAction.loop = true;
            AudioSourceAction.Play();
        }
    }

    public void startSoundFold()
    {
        this.PlaySingle(this.Fold);
    }

    public void startSoundActionDisCards()
    {
        this.PlayLoop(this.DistributedCards);
    }

    public void startSoundClick()
    {
        this.PlaySingle(this.Click);
    }

    public void startSoundFlip()
    {
        this.PlaySingle(this.Flip);
    }

    public void startSoundMoveChip()
    {
        this.PlayLoop(this.MoveChip);
    }

    public void startSoundMoveChipOne()
    {
        // Uses the same MoveChip clip as startSoundMoveChip, but plays it through PlaySingle
        // instead of looping it.
        this.PlaySingle(this.MoveChip);
    }
}
