/*
 * These tests cover a toggle that keeps a sound-on flag in PlayerPrefs under IsSoundOn. It shows
 * the on or off sprite on an image and mutes or unmutes every listed AudioSource to match.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundToggleTests : SceneTest
{
    private readonly Sprite on = new("on"), off = new("off");
    private Image icon;
    private AudioSource[] sources;
    private SoundToggle toggle;

    private void Scene()
    {
        icon = NewImage("Icon");
        sources = new[] { new GameObject("A").AddComponent<AudioSource>(), new GameObject("B").AddComponent<AudioSource>() };
        toggle = Add<SoundToggle>("Toggle", t =>
        {
            Set(t, "soundImage", icon);
            Set(t, "soundOnSprite", on);
            Set(t, "soundOffSprite", off);
            Set(t, "targetAudioSources", sources.ToList());
        });
        // The step runs Start, which reads the saved flag, so any PlayerPrefs value must be set
        // before Scene is called.
        Engine.Step();
    }

    private (Sprite, bool, bool) Seen() => (icon.sprite, sources[0].mute, sources[1].mute);

    /// <summary>
    /// With nothing saved, sound starts on; a saved 0 starts it off with both sources muted.
    /// </summary>
    [Theory]
    [InlineData(null, true)]
    [InlineData(0, false)]
    public void StartAppliesTheSavedStateToTheSpriteAndEverySource(int? saved, bool soundOn)
    {
        if (saved.HasValue) PlayerPrefs.SetInt("IsSoundOn", saved.Value);
        Scene();
        Assert.Equal((soundOn ? on : off, !soundOn, !soundOn), Seen());
    }

    [Fact]
    public void ToggleSoundFlipsTheStateAndSavesIt()
    {
        Scene();
        toggle.ToggleSound();
        // Each toggle flips the flag and stores it, as 0 for off and 1 for on.
        Assert.Equal((off, true, true, 0), (icon.sprite, sources[0].mute, sources[1].mute, PlayerPrefs.GetInt("IsSoundOn")));
        toggle.ToggleSound();
        Assert.Equal((on, false, false, 1), (icon.sprite, sources[0].mute, sources[1].mute, PlayerPrefs.GetInt("IsSoundOn")));
    }
}
