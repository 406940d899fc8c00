/*
 * HoverSound and ClickSound must each play their own clip once on the assigned AudioSource, in
 * call order, as recorded in the test log.
 */
using UnityEngine;
using Xunit;

public class SoundOnButtonClickTests : SceneTest
{
    [Fact]
    public void HoverAndClickSoundsPlayTheirClipOnceOnTheSource()
    {
        var sounds = Add<SoundOnButtonClick>("FX", s =>
        {
            s.myFX = s.gameObject.AddComponent<AudioSource>();
            s.hoverFx = new AudioClip("hover", 1);
            s.clickFx = new AudioClip("click", 1);
        });
        sounds.HoverSound();
        sounds.ClickSound();
        Assert.Equal(new[] { "AudioSource 'FX' plays 'hover' once", "AudioSource 'FX' plays 'click' once" }, log);
    }
}
