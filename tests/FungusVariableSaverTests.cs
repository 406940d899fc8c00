/*
 * Checks that FungusVariableSaver saves named variables found in any flowchart and restores them
 * at start after a restart. It logs a name that has no saved value or no flowchart holding it.
 */
using Fungus;
using UnityEngine;
using Xunit;

public class FungusVariableSaverTests : SceneTest
{
    private (Flowchart, Flowchart, FungusVariableSaver) Scene(int a, int b) =>
        (Story(("a", a)), Story(("b", b)), Add<FungusVariableSaver>("Saver", s => Set(s, "variableNamesToSave", new[] { "a", "b", "c" })));

    [Fact]
    public void VariablesSavedFromAnyFlowchartAreRestoredAtStartAfterARestart()
    {
        var (first, second, saver) = Scene(3, 7);
        Engine.Step();
        Assert.Equal((3, 7), (first.GetIntegerVariable("a"), second.GetIntegerVariable("b")));
        // Nothing is saved on the first start, so a and b keep 3 and 7.
        Assert.Contains("Сохраненное значение для переменной a не найдено.", log);

        saver.SaveVariables();
        Assert.Contains("Flowchart с переменной c не найден.", log);

        Engine.Restart();
        (first, second, _) = Scene(0, 0);
        Engine.Step();
        // The rebuilt flowcharts' zeros are replaced at start by the saved 3 and 7.
        Assert.Equal((3, 7), (first.GetIntegerVariable("a"), second.GetIntegerVariable("b")));
    }
}
