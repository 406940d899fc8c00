/*
 * Checks that MatchButtonHitboxToImage sets the image rect to the sprite's native size when added,
 * and again whenever the sprite is replaced: first 300 by 80, then 60 by 200.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchButtonHitboxToImageTests : SceneTest
{
    [Fact]
    public void TheRectTakesTheSpritesNativeSizeAtAwakeAndAfterEverySpriteChange()
    {
        var image = Build("Button", g =>
        {
            g.AddComponent<Image>().sprite = new Sprite("wide", 300, 80);
            g.AddComponent<MatchButtonHitboxToImage>();
        }).GetComponent<Image>();
        Assert.Equal(new Vector2(300, 80), image.rectTransform.sizeDelta);

        image.sprite = new Sprite("tall", 60, 200);
        Assert.Equal(new Vector2(60, 200), image.rectTransform.sizeDelta);
    }
}
