/*
 * Checks the sound toggle and the table audio on table 0, opened through BauCuaTests.OpenTable.
 * The assertions read fake audio sources through their isPlaying, loop and clip values and their
 * PlayedOneShots list. The music setting lives under one PlayerPrefs key, which the toggle writes
 * and the table reads when it opens.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    /// <summary>
    /// The toggle writes this key and the audio managers read it at startup.
    /// </summary>
    private const string MusicKey = "SELRILIA.Music";

    [Fact]
    public void SoundSwitch_TurnsMusicOffAndOn_SavesItAndTellsTheTable()
    {
        BauCuaTests.OpenTable(0);
        AudioHiloManager audio = Find<AudioHiloManager>();
        ToggleSoundController sound = Find<ToggleSoundController>();
        Assert.True(sound.isOn);

        // Each Switching call flips isOn. One second of run time lets the change reach the ground
        // music and AudioAllManager.
        sound.Switching();
        Run(1f);
        Assert.False(sound.isOn);
        Assert.Equal(ConstantData.SWITCH_OFF, PlayerPrefs.GetInt(MusicKey));
        Assert.False(audio.source_ground.isPlaying);
        Assert.False(AudioAllManager.Instance.IsAudioOn);

        sound.Switching();
        Run(1f);
        Assert.True(sound.isOn);
        Assert.Equal(ConstantData.SWITCH_ON, PlayerPrefs.GetInt(MusicKey));
        Assert.True(audio.source_ground.isPlaying && audio.source_ground.loop);
        Assert.True(AudioAllManager.Instance.IsAudioOn);
    }

    [Fact]
    public void TableSounds_LoopOneShotWinThenChipAndClock()
    {
        BauCuaTests.OpenTable(0);
        AudioHiloManager audio = Find<AudioHiloManager>();
        audio.startSoundBump();
        Assert.True(audio.source_action.isPlaying && audio.source_action.loop);
        Assert.Equal(audio.soundBumps, audio.source_action.clip);
        audio.stopSoundBump();
        Assert.False(audio.source_action.isPlaying);

        // The show-end sound is triggered from the bowl controller but plays on the table's action
        // source.
        Find<BowlBaucuaController>().eventSoundShowEnd();
        audio.startSoundYouWin();
        // After 1.4 s only the two one-shots have played, and 0.2 s more adds the chip-win sound
        // as the third. So it starts between 1.4 and 1.6 s after startSoundYouWin.
        Run(1.4f);
        Assert.Equal(new[] { audio.soundShowEnd, audio.soundYouWin }, audio.source_action.PlayedOneShots);
        Run(0.2f);
        Assert.Equal(audio.soundChipWin, audio.source_action.PlayedOneShots[2]);

        // The clock loops on its own source, apart from the action source.
        audio.playSoundClockHurry();
        Assert.True(audio.source_clock.isPlaying && audio.source_clock.loop);
        Assert.Equal(audio.clipHurry, audio.source_clock.clip);
        audio.stopSoundClock();
        Assert.False(audio.source_clock.isPlaying);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void SavedSetting_StartsTheAudioManagers(int saved, bool on)
    {
        // A saved 1 starts audio on and 0 starts it off. When it is off, one-shots and the clock
        // tick play nothing, both on the table sources and on AudioAllManager's own source.
        PlayerPrefs.SetInt(MusicKey, saved);
        BauCuaTests.OpenTable(0);
        AudioHiloManager audio = Find<AudioHiloManager>();
        Frames();
        Assert.Equal(on, AudioAllManager.Instance.IsAudioOn);

        audio.startSoundBetChip();
        Assert.Equal(on ? 1 : 0, audio.source_action.PlayedOneShots.Count);
        audio.playSoundClockTick();
        Assert.Equal(on, audio.source_clock.isPlaying);
        AudioAllManager.Instance.playSoundOneShot(audio.soundBetChip);
        Assert.Equal(on ? 1 : 0, AudioAllManager.Instance.audioSource.PlayedOneShots.Count);
    }
}
