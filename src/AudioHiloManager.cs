/*
 * Plays background music, action effects and clock ticks through three separate audio sources, all
 * controlled by one on/off flag. Start reads the saved music setting, and the two
 * onChangeOnOffSound methods flip or set the flag, start or stop the looping background and
 * silence the other two sources when switching off. Every start and play method checks the flag
 * first, while the stop methods run regardless of it. Each change of the flag is copied to
 * AudioAllManager.Instance.IsAudioOn so the shared manager follows the same state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioHiloManager : MonoBehaviour
{
    public AudioSource source_ground;
    public AudioSource source_action;
    public AudioSource source_clock;
    public AudioClip soundBumps,soundStartGame,soundShowEnd,soundYouWin,soundYouLose,soundBetChip,soundChipWin;

    public AudioClip clipTick;
    bool isPlayTick;
    public AudioClip clipHurry;
    bool isPlayHurry;

    /// <summary>
    /// Starts true but Start overwrites it from the saved setting before any sound method is
    /// normally called.
    /// </summary>
    bool isAudioOn = true;

    // Use this for initialization
    void Start()
    {
        // A missing key reads as 0 from PlayerPrefs.GetInt, so a first run turns audio on only if
        // ConstantData.SWITCH_ON is 0.
        if (PlayerPrefs.GetInt("SELRILIA.Music") == ConstantData.SWITCH_ON)
        {
            this.isAudioOn = true;
        }
        else
        {
            this.isAudioOn = false;
        }

        // Only the off case touches the background source here; when audio is on, whether it plays
        // depends on the source's own play-on-awake and loop settings.
        if (!this.isAudioOn)
        {
            this.source_ground.loop = false;
            this.source_ground.Stop();
        }
        AudioAllManager.Instance.IsAudioOn = this.isAudioOn;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Toggle with no argument: switching on restarts the background loop from the beginning, and
    /// switching off stops the background, action and clock sources together.
    /// </summary>
    public void onChangeOnOffSound()
    {
        if (!this.isAudioOn)
        {
            this.source_ground.loop = true;
            this.source_ground.Play(0);
            this.isAudioOn = true;
        }
        else
        {
            this.source_ground.loop = false;
            this.source_ground.Stop();

            source_action.Stop();
            source_clock.Stop();

            this.isAudioOn = false;
        }
        AudioAllManager.Instance.IsAudioOn = this.isAudioOn;
    }
    /// <summary>
    /// Sets the state directly, so passing true while already on still restarts the background from
    /// its start.
    /// </summary>
    public void onChangeOnOffSound(bool isOn)
    {
        this.isAudioOn = isOn;
        if (this.isAudioOn)
        {
            this.source_ground.loop = true;
            this.source_ground.Play(0);
        }
        else
        {
            this.source_ground.loop = false;
            this.source_ground.Stop();

            source_action.Stop();
            source_clock.Stop();
        }
        AudioAllManager.Instance.IsAudioOn = this.isAudioOn;
    }

    #region Hilo
    /// <summary>
    /// The bump sound loops on the action source until stopSoundBump is called, and the other
    /// effects share this same source.
    /// </summary>
    public void startSoundBump()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundBumps;
            this.source_action.loop = true;
            this.source_action.Play(0);
        }
    }
    public void stopSoundBump()
    {
        this.source_action.loop = false;
        this.source_action.Stop();
    }

    public void startSoundStartGame()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundStartGame;
            // PlayOneShot layers the clip over whatever the source is already playing instead of
            // replacing it.
            this.source_action.PlayOneShot(source_action.clip);
        }
    }

    public void startSoundShowEnd()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundShowEnd;
            this.source_action.PlayOneShot(source_action.clip);
        }
    }

    public void startSoundYouWin()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundYouWin;
            this.source_action.PlayOneShot(source_action.clip);
            // The chip-win sound is queued 1.5 seconds after the win sound, and the coroutine
            // checks the flag again, so switching audio off in that gap suppresses it.
            StartCoroutine(this.waitTimeStartSound(1.5f, this.soundChipWin));
        }
    }
    public void startSoundBetChip()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundBetChip;
            this.source_action.PlayOneShot(source_action.clip);
        }
    }
    public void startSoundYouLose()
    {
        if (this.isAudioOn)
        {
            this.source_action.clip = soundYouLose;
            this.source_action.PlayOneShot(source_action.clip);
        }
    }
    /// <summary>
    /// Tick and hurry share the clock source, so starting one replaces the other, and both loop
    /// until stopSoundClock runs or audio is switched off.
    /// </summary>
    public void playSoundClockTick()
    {
        if (this.isAudioOn)
        {
            source_clock.clip = clipTick;
            source_clock.loop = true;
            source_clock.Play(0);
        }
    }
    public void playSoundClockHurry()
    {
        if (this.isAudioOn)
        {
            source_clock.clip = clipHurry;
            source_clock.loop = true;
            source_clock.Play(0);
        }
    }
    public void stopSoundClock()
    {
        source_clock.Stop();
    }
    #endregion

    private IEnumerator waitTimeStartSound(float time, AudioClip sound)
    {
        yield return new WaitForSeconds(time);
        if (this.isAudioOn)
        {
            this.source_action.clip = sound;
            this.source_action.PlayOneShot(source_action.clip);
        }
    }
}
