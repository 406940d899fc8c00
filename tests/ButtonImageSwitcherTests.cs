/*
 * Checks that ButtonImageSwitcher shows each pair's alternate image while the monitored value
 * equals triggerValue, and the default image otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Pair = ButtonImageSwitcher.ButtonImagePair;

public class ButtonImageSwitcherTests : SceneTest
{
    [Fact]
    public void EachCompletePairShowsTheAlternateImageWhileTheValueEqualsTheTrigger()
    {
        Sprite normal = new("normal"), alternate = new("alternate");
        var broken = NewButton("Broken");
        var plain = new GameObject("Plain").AddComponent<Button>();
        var good = NewButton("Good");
        var switcher = Add<ButtonImageSwitcher>("Switcher", s =>
        {
            Set(s, "triggerValue", 3);
            // The three pairs are one with no alternate image, one whose button has no Image, and
            // one complete pair. Only the complete pair changes, and each faulty pair is reported
            // exactly once across all the steps.
            Set(s, "buttonImagePairs", new List<Pair>
            {
                new() { button = broken, defaultImage = normal },
                new() { button = plain, defaultImage = normal, alternateImage = alternate },
                new() { button = good, defaultImage = normal, alternateImage = alternate },
            });
        });
        Engine.Step();
        Assert.Equal(normal, good.image.sprite);

        // Each change is followed by an engine step before the sprite is checked, so the
        // switcher's frame update gets its turn.
        switcher.SetMonitoredVariable(3);
        Engine.Step();
        Assert.Equal(alternate, good.image.sprite);

        switcher.SetMonitoredVariable(1);
        Engine.Step();
        Assert.Equal(normal, good.image.sprite);
        Assert.Null(broken.image.sprite);
        Assert.Single(log, l => l == "Alternate Image is not assigned for button 'Broken'!");
        Assert.Single(log, l => l == "The button 'Plain' does not have an Image component!");
    }
}
