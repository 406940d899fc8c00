/*
 * Checks that CanvasScalerManager pushes its settings to the active CanvasScalers, including one
 * added later, and that each setter changes one setting and reapplies it. SetScaleMode is expected
 * to touch only the chosen mode's fields, and the match value is clamped to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = UnityEngine.UI.CanvasScaler.ScaleMode;
using Unit = UnityEngine.UI.CanvasScaler.Unit;

public class CanvasScalerManagerTests : SceneTest
{
    [Fact]
    public void EveryActiveScalerTakesTheSettingsAndEachSetterReappliesThem()
    {
        var first = Add<CanvasScaler>("First", s => s.referencePixelsPerUnit = 50);
        var manager = Add<CanvasScalerManager>("Manager");
        // These defaults are asserted before any step, and the first scaler's own 50 pixels per
        // unit has already been replaced by 100.
        Assert.Equal((Mode.ScaleWithScreenSize, new Vector2(1920, 1080), 0.5f, 100f),
            (first.uiScaleMode, first.referenceResolution, first.matchWidthOrHeight, first.referencePixelsPerUnit));

        // The first scaler is deactivated before the second is added, so the step shows a newly
        // added scaler being picked up.
        first.gameObject.SetActive(false);
        var second = Add<CanvasScaler>("Second");
        Engine.Step();
        Assert.Equal(Mode.ScaleWithScreenSize, second.uiScaleMode);

        manager.SetTargetResolution(new Vector2(1280, 720));
        manager.SetMatchMode(CanvasScaler.ScreenMatchMode.Expand);
        Assert.Equal((new Vector2(1280, 720), CanvasScaler.ScreenMatchMode.Expand), (second.referenceResolution, second.screenMatchMode));
    }

    /// <summary>
    /// Every scaler starts at factor 3, inches and 72 DPI. Constant pixel size only takes the
    /// default factor 2. Scale with screen size changes none of these fields. Constant physical
    /// size only takes points and 96 DPI.
    /// </summary>
    [Theory]
    [InlineData(Mode.ConstantPixelSize, 2f, Unit.Inches, 72f)]
    [InlineData(Mode.ScaleWithScreenSize, 3f, Unit.Inches, 72f)]
    [InlineData(Mode.ConstantPhysicalSize, 3f, Unit.Points, 96f)]
    public void SetScaleModeAppliesOnlyThatModesOwnSettings(Mode mode, float factor, Unit unit, float dpi)
    {
        var scaler = Add<CanvasScaler>("Canvas", s =>
        {
            s.scaleFactor = 3;
            s.physicalUnit = Unit.Inches;
            s.fallbackScreenDPI = s.defaultSpriteDPI = 72;
        });
        Add<CanvasScalerManager>("Manager", m => Set(m, "defaultScaleFactor", 2f)).SetScaleMode(mode);
        Assert.Equal((mode, factor, unit, dpi, dpi),
            (scaler.uiScaleMode, scaler.scaleFactor, scaler.physicalUnit, scaler.fallbackScreenDPI, scaler.defaultSpriteDPI));
    }

    /// <summary>
    /// For example, 1.5 is applied as 1 and -0.5 as 0, while 0.25 passes through unchanged.
    /// </summary>
    [Theory]
    [InlineData(1.5f, 1f)]
    [InlineData(-0.5f, 0f)]
    [InlineData(0.25f, 0.25f)]
    public void SetMatchWidthOrHeightIsClampedToZeroToOne(float match, float applied)
    {
        var scaler = Add<CanvasScaler>("Canvas");
        Add<CanvasScalerManager>("Manager").SetMatchWidthOrHeight(match);
        Assert.Equal(applied, scaler.matchWidthOrHeight);
    }
}
