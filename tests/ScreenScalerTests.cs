/*
 * These tests cover a component that sets every CanvasScaler's scaleFactor and the camera's
 * orthographic size from the screen size against a reference resolution, which the expected
 * numbers put at 1920 by 1080. Scene sets the screen size before adding the components, so
 * enabling them already sees it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenScalerTests : SceneTest
{
    private Camera camera;
    private CanvasScaler scaler;
    private ScreenScaler screenScaler;

    private void Scene(int width, int height, bool keepAspect = true)
    {
        Screen.width = width;
        Screen.height = height;
        camera = Add<Camera>("Camera");
        scaler = Add<CanvasScaler>("Canvas");
        screenScaler = Add<ScreenScaler>("Scaler", s => Set(s, "maintainAspectRatio", keepAspect));
    }

    [Fact]
    public void OnEnableScalesTheCanvasesAndAScreenChangeIsAppliedAtTheNextCheck()
    {
        Scene(1920, 1080);
        // At the reference size the factor is 1, and the orthographic size is 1080 / 2 / 1 = 540.
        Assert.Equal((1f, 540f), (screenScaler.GetCurrentScaleFactor(), camera.orthographicSize));

        Screen.width = 3840;
        Screen.height = 2160;
        // The new size is not applied after 0.25 s but is after 0.5 s, so scaling follows periodic
        // checks rather than every frame.
        Engine.Step(0.25f);
        Assert.Equal(1f, scaler.scaleFactor);
        Engine.Step(0.25f);
        Assert.Equal((2f, 270f), (screenScaler.GetCurrentScaleFactor(), camera.orthographicSize));
    }

    /// <summary>
    /// 2560x1080 is wider than the reference and is fitted by height, giving 1. 1280x1024 is
    /// narrower and is fitted by width, 1280 / 1920 = 0.6667, with size 540 / 0.6667 = 810. Without
    /// keeping the aspect ratio, the camera size stays at 5.
    /// </summary>
    [Theory]
    [InlineData(2560, 1080, true, 1f, 540f)]
    [InlineData(1280, 1024, true, 0.6667f, 810f)]
    [InlineData(1280, 1024, false, 0.6667f, 5f)]
    public void TheWiderSideIsFittedByHeightTheNarrowerByWidth(int width, int height, bool keepAspect, float factor, float size)
    {
        Scene(width, height, keepAspect);
        Assert.Equal(factor, scaler.scaleFactor, 3);
        Assert.Equal(size, camera.orthographicSize, 2);
    }

    [Fact]
    public void ANewReferenceResolutionAppliesAtOnceAndRefreshFindsNewCanvases()
    {
        Scene(1920, 1080);
        var later = Add<CanvasScaler>("Later");
        screenScaler.SetReferenceResolution(960, 540);
        // A reference of 960x540 doubles the factor at once for the known canvas. A CanvasScaler
        // added later keeps 1 until RefreshCanvasScalers collects it.
        Assert.Equal((2f, 1f), (scaler.scaleFactor, later.scaleFactor));
        screenScaler.RefreshCanvasScalers();
        Assert.Equal(2f, later.scaleFactor);
    }

    [Theory]
    [InlineData(0, 540)]
    [InlineData(960, -1)]
    public void AReferenceResolutionOfZeroOrLessIsRejected(float width, float height)
    {
        Scene(1920, 1080);
        screenScaler.SetReferenceResolution(width, height);
        Assert.Contains("[ScreenScaler] Reference resolution values must be greater than zero!", log);
        // A zero or negative side logs the error and leaves the factor and camera size at their
        // 1920x1080 values.
        Assert.Equal((1f, 540f), (scaler.scaleFactor, camera.orthographicSize));
    }
}
