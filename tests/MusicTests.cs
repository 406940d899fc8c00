/*
 * Checks Music. At start it plays a random track at the saved volume when the saved music state is
 * on or absent, and shows the matching on or off sprite. It fades out before switching track,
 * never repeats the track just played, and moves on when a track ends. Volume changes from the
 * buttons and the slider are saved to PlayerPrefs. Scene builds the component and its controls and
 * steps one second, and Steps advances time in fixed slices so fades and track ends can happen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests : SceneTest
{
    private readonly AudioClip[] tracks = { new("one", 100), new("two", 100), new("three", 100) };
    private readonly Sprite on = new("on"), off = new("off");
    private Music music;
    private AudioSource source;

    private void Scene(params AudioClip[] clips)
    {
        music = Add<Music>("Music", m =>
        {
            source = m.gameObject.AddComponent<AudioSource>();
            // An empty argument list falls back to the three shared tracks.
            m.musicTracks = clips.Length > 0 ? clips : tracks;
            m.onMusic = on;
            m.offMusic = off;
            m.musicButton = NewImage("MusicButton");
            m.nextTrackButton = NewButton("Next");
            m.volumeUpButton = NewButton("Up");
            m.volumeDownButton = NewButton("Down");
            m.volumeSlider = new GameObject("Volume").AddComponent<Slider>();
        });
        Engine.Step(1f);
    }

    private void Steps(int count, float seconds = 1f)
    {
        for (int i = 0; i < count; i++) Engine.Step(seconds);
    }

    /// <summary>
    /// No saved state counts as on, while 0 keeps playback off and shows the off sprite. The saved
    /// volume 0.4 is applied either way.
    /// </summary>
    [Theory]
    [InlineData(null, true)]
    [InlineData(0, false)]
    public void StartPlaysARandomTrackAtTheSavedVolumeOnlyWhenTheSavedStateIsOn(int? saved, bool plays)
    {
        if (saved.HasValue) PlayerPrefs.SetInt("music", saved.Value);
        PlayerPrefs.SetFloat("volume", 0.4f);
        Scene();
        Assert.Equal((plays, plays ? on : off, 0.4f), (source.isPlaying, music.musicButton.sprite, source.volume));
        Assert.Contains(source.clip, tracks);
    }

    [Fact]
    public void TheNextTrackButtonFadesOutThenPlaysAnotherTrackAtTheSavedVolume()
    {
        PlayerPrefs.SetFloat("volume", 0.5f);
        Scene();
        var first = source.clip;
        Engine.Step(0.1f);
        music.nextTrackButton.onClick.Invoke();
        // Right after the click the volume reads 0.4 instead of 0.5, while the first clip is still
        // loaded.
        Assert.Equal(0.4f, source.volume, 3);
        Assert.Equal(first, source.clip);

        // One more second in tenths lets the fade finish. The new track then plays at the saved
        // 0.5, not the faded level.
        Steps(10, 0.1f);
        Assert.NotEqual(first, source.clip);
        Assert.Equal((true, 0.5f), (source.isPlaying, source.volume));
    }

    [Fact]
    public void ATrackIsNeverFollowedByItself()
    {
        // With only two tracks, never repeating means strict alternation, checked over 20
        // switches.
        Scene(tracks[0], tracks[1]);
        for (int i = 0; i < 20; i++)
        {
            var last = source.clip;
            music.nextTrackButton.onClick.Invoke();
            Steps(2);
            Assert.NotEqual(last, source.clip);
        }
    }

    [Fact]
    public void AFinishedTrackIsFollowedByAnother()
    {
        // With two 3-second clips, four one-second steps see the first clip end and another start,
        // counted from the play lines in the log.
        Scene(new AudioClip("short", 3), new AudioClip("brief", 3));
        var first = source.clip;
        Steps(4);
        Assert.Equal(2, log.Count(l => l.StartsWith("AudioSource 'Music' plays")));
        Assert.NotEqual(first, source.clip);
        Assert.True(source.isPlaying);
    }

    /// <summary>
    /// Each click moves the volume by 0.1 and clamps it: 0.5 up gives 0.6, 0.95 up gives 1 rather
    /// than 1.05, and 0.05 down gives 0. Source, slider and saved value all agree.
    /// </summary>
    [Theory]
    [InlineData(0.5f, true, 0.6f)]
    [InlineData(0.95f, true, 1f)]
    [InlineData(0.05f, false, 0f)]
    public void VolumeButtonsStepByATenthWithinZeroToOneAndSaveTheVolume(float start, bool up, float expected)
    {
        PlayerPrefs.SetFloat("volume", start);
        Scene();
        (up ? music.volumeUpButton : music.volumeDownButton).onClick.Invoke();
        Assert.Equal(expected, source.volume, 3);
        Assert.Equal(expected, music.volumeSlider.value, 3);
        Assert.Equal(expected, PlayerPrefs.GetFloat("volume"), 3);
    }

    [Fact]
    public void TheSliderSetsAndSavesTheVolumeThatTheNextTrackKeeps()
    {
        Scene();
        // Moving the slider applies and saves the volume at once.
        music.volumeSlider.value = 0.3f;
        Assert.Equal((0.3f, 0.3f), (source.volume, PlayerPrefs.GetFloat("volume")));
        music.nextTrackButton.onClick.Invoke();
        Steps(2);
        Assert.Equal((true, 0.3f), (source.isPlaying, source.volume));
    }

    [Fact]
    public void ToggleSoundStopsAndRestartsPlaybackAndSavesTheStateThatTheButtonShows()
    {
        Scene();
        music.ToggleSound();
        Steps(2);
        // Turning sound off stops playback, shows the off sprite and saves 0; turning it back on
        // saves 1 and plays again.
        Assert.Equal((false, off, 0), (source.isPlaying, music.musicButton.sprite, PlayerPrefs.GetInt("music")));

        music.ToggleSound();
        Steps(2);
        Assert.Equal((true, on, 1), (source.isPlaying, music.musicButton.sprite, PlayerPrefs.GetInt("music")));
    }
}
