/*
 * Checks that ImageChanger activates the target canvas at start, shows its images in turn on each
 * click of the next button, and deactivates the canvas on the click after the last image. After
 * that it ignores clicks until the component is enabled again, which restarts from the first
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImageChangerTests : SceneTest
{
    private readonly Sprite[] images = { new("a"), new("b"), new("c") };
    private Canvas canvas;
    private Image holder;
    private Button next;
    private ImageChanger changer;

    private void Scene()
    {
        canvas = new GameObject("Canvas").AddComponent<Canvas>();
        // The canvas starts inactive, so the first assertion shows the component activating it.
        canvas.gameObject.SetActive(false);
        holder = NewImage("Holder");
        next = NewButton("Next");
        changer = Add<ImageChanger>("Slides", c =>
        {
            Set(c, "images", images);
            Set(c, "nextImageButton", next);
            Set(c, "targetCanvas", canvas);
            Set(c, "imageHolder", holder);
        });
        Engine.Step();
    }

    private void Click(int times)
    {
        for (int i = 0; i < times; i++) next.onClick.Invoke();
    }

    [Fact]
    public void EachClickShowsTheNextImageAndTheClickAfterTheLastHidesTheCanvas()
    {
        Scene();
        Assert.Equal((true, images[0]), (canvas.gameObject.activeSelf, holder.sprite));
        Click(1);
        Assert.Equal(images[1], holder.sprite);
        Click(1);
        Assert.Equal((true, images[2]), (canvas.gameObject.activeSelf, holder.sprite));
        Click(1);
        Assert.Equal((false, images[2]), (canvas.gameObject.activeSelf, holder.sprite));
    }

    [Fact]
    public void AfterTheEndClicksAreIgnoredUntilEnablingAgainRestartsAtTheFirstImage()
    {
        Scene();
        Click(3);
        // Reactivating the canvas by hand does not restart the sequence: the next click changes
        // nothing, and the canvas stays active.
        canvas.gameObject.SetActive(true);
        Click(1);
        Assert.True(canvas.gameObject.activeSelf);

        canvas.gameObject.SetActive(false);
        // Turning the component off and on shows the first image and activates the canvas again.
        changer.enabled = false;
        changer.enabled = true;
        Assert.Equal((true, images[0]), (canvas.gameObject.activeSelf, holder.sprite));
        Click(1);
        Assert.Equal(images[1], holder.sprite);
    }
}
