/*
 * Start writes myVariable into the assigned Text after a fixed prefix, and an instance with no
 * Text logs an error instead. Both cases are checked after one step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VivodChanTests : SceneTest
{
    [Fact]
    public void StartShowsMyVariableInItsTextAndLogsWhenNoTextIsSet()
    {
        var text = new GameObject("Label").AddComponent<Text>();
        Add<VivodChan>("Shown", v =>
        {
            v.myVariable = 7;
            v.displayText = text;
        });
        Add<VivodChan>("Unset");
        Engine.Step();
        Assert.Equal("Значение myVariable: 7", text.text);
        Assert.Contains("Не установлена ссылка на компонент Text.", log);
    }
}
