/*
 * Checks that CanvasToggle flips the target canvas and the button sprite on each click, and that
 * the visibility survives a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CanvasToggleTests : SceneTest
{
    private readonly Sprite hidden = new("hidden"), shown = new("shown");
    private Canvas canvas;
    private Button button;

    private void Scene()
    {
        canvas = new GameObject("Menu").AddComponent<Canvas>();
        button = NewButton("Toggle");
        Add<CanvasToggle>("Toggle", t =>
        {
            Set(t, "targetCanvas", canvas);
            Set(t, "toggleButton", button);
            Set(t, "hiddenCanvasSprite", hidden);
            Set(t, "shownCanvasSprite", shown);
        });
    }

    [Fact]
    public void EachClickTogglesTheCanvasAndItsSpriteAndTheStateSurvivesARestart()
    {
        Scene();
        // The hidden canvas is paired with shownCanvasSprite, and the visible canvas with
        // hiddenCanvasSprite.
        Assert.Equal((false, shown), (canvas.enabled, button.image.sprite));
        button.onClick.Invoke();
        Assert.Equal((true, hidden), (canvas.enabled, button.image.sprite));

        // The rebuilt scene starts with the canvas visible, as the last click before the restart
        // left it.
        Engine.Restart();
        Scene();
        Assert.Equal((true, hidden), (canvas.enabled, button.image.sprite));
        button.onClick.Invoke();
        Assert.Equal((false, shown), (canvas.enabled, button.image.sprite));
    }
}
