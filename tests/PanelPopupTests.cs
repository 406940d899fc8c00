/*
 * Each of the three popup components gets the same panel. After one engine step the panel must be
 * inactive. It must become active on pointer enter over the hotspot and inactive again on exit.
 */
using UnityEngine;
using Xunit;

public class PanelPopupTests : SceneTest
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ThePanelIsHiddenAtStartAndShownOnlyWhileThePointerIsOver(int which)
    {
        var panel = new GameObject("Panel");
        var hotspot = Build("Hotspot", g =>
        {
            // Values 1 and 2 pick the first two components, and any other value, here 3, falls to
            // PanelPopup3.
            switch (which)
            {
                case 1: g.AddComponent<PanelPopup>().popupPanel = panel; break;
                case 2: g.AddComponent<PanelPopup2>().popupPanel2 = panel; break;
                default: g.AddComponent<PanelPopup3>().popupPanel3 = panel; break;
            }
        });
        Engine.Step();
        Assert.False(panel.activeSelf);
        Enter(hotspot);
        Assert.True(panel.activeSelf);
        Exit(hotspot);
        Assert.False(panel.activeSelf);
    }
}
