/*
 * These tests cover a button that, on each frame, sets its target image's sprite from a list of
 * states pairing a value with a sprite.
 */
using UnityEngine;
using Xunit;
using State = VariableButton.ButtonState;

public class VariableButtonTests : SceneTest
{
    [Fact]
    public void EachFrameShowsTheSpriteOfTheFirstStateMatchingTheValue()
    {
        Sprite one = new("one"), two = new("two"), again = new("again");
        var image = NewImage("Icon");
        var button = Add<VariableButton>("Button", b =>
        {
            b.targetImage = image;
            b.variableValue = 1;
            // Two states share the value 2, so the later assertion shows that the first match in
            // list order wins.
            b.buttonStates.AddRange(new[] { new State { variableValue = 1, buttonImage = one },
                new State { variableValue = 2, buttonImage = two }, new State { variableValue = 2, buttonImage = again } });
        });
        Engine.Step();
        Assert.Equal(one, image.sprite);

        button.SetVariableValue(2);
        Engine.Step();
        Assert.Equal(two, image.sprite);

        // A value with no matching state leaves the last shown sprite in place.
        button.SetVariableValue(9);
        Engine.Step();
        Assert.Equal(two, image.sprite);
    }

    [Fact]
    public void WithoutATargetImageItLogs()
    {
        Add<VariableButton>("Lonely");
        Engine.Step();
        // Without a target image, the frame logs an error that names the object.
        Assert.Contains("Target Image не назначено на объекте: Lonely", log);
    }
}
