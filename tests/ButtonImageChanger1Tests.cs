/*
 * Checks that ButtonImageChanger1 picks the target image's sprite at start from the value saved in
 * PlayerPrefs under its variable name. It also checks that SetVariableValue saves each new value
 * and swaps the sprite.
 */
using UnityEngine;
using Xunit;
using Pair = ButtonImageChanger1.VariableValueImagePair;

public class ButtonImageChanger1Tests : SceneTest
{
    [Fact]
    public void StartShowsTheSavedValuesSpriteAndSetVariableValueStoresItAndSwapsTheSprite()
    {
        Sprite on = new("on"), off = new("off");
        PlayerPrefs.SetString("lamp", "on");
        var image = NewImage("Lamp");
        var changer = Add<ButtonImageChanger1>("Changer", c =>
        {
            Set(c, "variableName", "lamp");
            Set(c, "targetButtonImage", image);
            Set(c, "valueImagePairs", new[] { new Pair { value = "on", image = on }, new Pair { value = "off", image = off } });
        });
        Engine.Step();
        Assert.Equal(on, image.sprite);

        changer.SetVariableValue("off");
        Assert.Equal((off, "off"), (image.sprite, PlayerPrefs.GetString("lamp")));

        // Matching is case-sensitive: "On" is still saved, but no pair matches it, so the sprite
        // stays "off" and exactly one message is logged.
        changer.SetVariableValue("On");
        Assert.Equal((off, "On"), (image.sprite, PlayerPrefs.GetString("lamp")));
        Assert.Equal(new[] { "Изображение для значения On не найдено!" }, log);
    }
}
