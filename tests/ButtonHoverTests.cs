/*
 * Checks that ButtonHover sets the Image's sprite to hoverSprite on pointer enter and to
 * defaultSprite on pointer exit, and that it logs and disables itself when its object has no
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonHoverTests : SceneTest
{
    [Fact]
    public void PointerEnterShowsTheHoverSpriteAndPointerExitTheDefaultSprite()
    {
        Sprite normal = new("normal"), hover = new("hover");
        var button = Build("Button", g =>
        {
            // The image starts with a third sprite, so the exit check shows that defaultSprite is
            // applied rather than the starting sprite being restored.
            g.AddComponent<Image>().sprite = new Sprite("own");
            var h = g.AddComponent<ButtonHover>();
            h.defaultSprite = normal;
            h.hoverSprite = hover;
        });
        Engine.Step();

        Enter(button);
        Assert.Equal(hover, button.GetComponent<Image>().sprite);
        Exit(button);
        Assert.Equal(normal, button.GetComponent<Image>().sprite);
    }

    [Fact]
    public void WithoutAnImageItLogsAndDisablesItself()
    {
        var hover = Add<ButtonHover>("Button");
        Engine.Step();
        Assert.Contains("ButtonHover script requires an Image component.", log);
        Assert.False(hover.enabled);
    }
}
