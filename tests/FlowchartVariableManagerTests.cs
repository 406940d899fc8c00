/*
 * Checks that FlowchartVariableManager reads modifier variables from its flowchart and adds each
 * one's matching changes to the totals chach, pony, money, obchach, obpony and obmoney. Totals
 * puts the given modifiers ahead of these six, which start at 10 and 7.
 */
using System.Collections.Generic;
using Fungus;
using Xunit;

public class FlowchartVariableManagerTests : SceneTest
{
    private static Flowchart Totals(params (string, object)[] modifiers) => Story([.. modifiers,
        ("chach", 10), ("pony", 10), ("money", 10), ("obchach", 7), ("obpony", 7), ("obmoney", 7)]);

    private static (int, int, int, int, int, int) Values(Flowchart f) =>
        (f.GetIntegerVariable("chach"), f.GetIntegerVariable("pony"), f.GetIntegerVariable("money"),
        f.GetIntegerVariable("obchach"), f.GetIntegerVariable("obpony"), f.GetIntegerVariable("obmoney"));

    [Fact]
    public void EachCallAddsTheMatchingDeltasAndWritesOnlyThisCallsTotals()
    {
        var story = Totals(("prom", 2), ("adm", 3), ("izdat", 1));
        var manager = Add<FlowchartVariableManager>("Manager", m => m.flowchart = story);
        manager.UpdateVariables();
        manager.UpdateVariables();
        // These totals are the result of two calls. The variable nol is missing from this
        // flowchart and is logged, and the update still completes.
        Assert.Equal((0, 30, 30, -5, 10, 10), Values(story));
        Assert.Contains("Переменная 'nol' не найдена в Flowchart.", log);
    }

    [Fact]
    public void OnlyTheFirstEntryMatchingTheValueIsApplied()
    {
        var story = Totals(("mood", 1));
        static ValueChange When(int value, int chach) => new() { WhenValueIs = value, Changes = new ChangesGroup { ChachChange = chach } };
        Add<FlowchartVariableManager>("Manager", m =>
        {
            m.flowchart = story;
            Set(m, "Modifiers", new List<VariableModifier> { new() { Name = "mood", ValueChanges = { When(2, 100), When(1, 3), When(1, 50) } } });
        }).UpdateVariables();
        // mood 1 skips the entry for 2 and takes only the first entry for 1, so chach goes from 10
        // to 13 rather than adding the later 50.
        Assert.Equal((13, 10, 10, 3, 0, 0), Values(story));
    }
}
