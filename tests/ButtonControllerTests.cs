/*
 * Checks that ButtonController shows, enables and labels each button from the first condition its
 * named Fungus integer variable meets, and hides it with an empty label when none is met.
 * RefreshButtons is expected to follow later changes to the variable. Entry builds the data, Run
 * creates the flowchart and controller and steps the engine once, and Seen reads the button back
 * as (active, interactable, label).
 */
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Data = ButtonController.ButtonData;
using Kind = ButtonController.ButtonData.Condition.ComparisonType;

public class ButtonControllerTests : SceneTest
{
    private Flowchart story;
    private ButtonController controller;

    /// <summary>
    /// The button gets a child Text so Seen can find the label through GetComponentInChildren.
    /// Conditions are added in argument order, which is the order the controller is expected to try
    /// them.
    /// </summary>
    private static Data Entry(string variable, params (Kind type, int value, string text)[] conditions)
    {
        var button = NewButton("Choice");
        new GameObject("Label").AddComponent<Text>().gameObject.transform.SetParent(button.gameObject.transform);
        var data = new Data { Button = button, VariableName = variable };
        foreach (var (type, value, text) in conditions)
            data.Conditions.Add(new Data.Condition { Type = type, Value = value, Text = text });
        return data;
    }

    /// <summary>
    /// The flowchart and controller are kept in fields so a test can change the variable and call
    /// RefreshButtons afterwards. The single step lets the controller's start-up run before any
    /// assertion.
    /// </summary>
    private void Run(int day, params Data[] entries)
    {
        story = Story(("day", day));
        controller = Add<ButtonController>("Controller", c =>
        {
            c.Flowchart = story;
            c.Buttons.AddRange(entries);
        });
        Engine.Step();
    }

    private static (bool, bool, string) Seen(Data d) =>
        (d.Button.gameObject.activeSelf, d.Button.interactable, d.Button.GetComponentInChildren<Text>().text);

    [Fact]
    public void TheFirstMetConditionShowsTheButtonWithItsLabelAndRefreshFollowsTheVariable()
    {
        // At day 2 the first condition (equal 1) fails and the second (greater than 1) holds, so
        // "later" wins even though the third (equal 2) would also hold.
        var entry = Entry("day", (Kind.Equal, 1, "early"), (Kind.GreaterThan, 1, "later"), (Kind.Equal, 2, "today"));
        Run(2, entry);
        Assert.Equal((true, true, "later"), Seen(entry));
        // The controller also renames the button after its variable.
        Assert.Equal("Button(day)", entry.Button.name);

        story.SetIntegerVariable("day", 1);
        controller.RefreshButtons();
        Assert.Equal((true, true, "early"), Seen(entry));

        story.SetIntegerVariable("day", 0);
        controller.RefreshButtons();
        // At day 0 no condition holds, so the label is cleared as well as the button hidden.
        Assert.Equal((false, false, ""), Seen(entry));
    }

    /// <summary>
    /// The variable is fixed at 5, and each pair of rows puts the value on both sides of one
    /// comparison's boundary.
    /// </summary>
    [Theory]
    [InlineData(Kind.Equal, 5, true)]
    [InlineData(Kind.Equal, 4, false)]
    [InlineData(Kind.NotEqual, 5, false)]
    [InlineData(Kind.NotEqual, 4, true)]
    [InlineData(Kind.LessThan, 6, true)]
    [InlineData(Kind.LessThan, 5, false)]
    [InlineData(Kind.GreaterThan, 4, true)]
    [InlineData(Kind.GreaterThan, 5, false)]
    [InlineData(Kind.LessOrEqual, 5, true)]
    [InlineData(Kind.LessOrEqual, 4, false)]
    [InlineData(Kind.GreaterOrEqual, 5, true)]
    [InlineData(Kind.GreaterOrEqual, 6, false)]
    public void EachComparisonTypeComparesTheVariableWithTheConditionValue(Kind type, int value, bool met)
    {
        var entry = Entry("day", (type, value, "go"));
        Run(5, entry);
        Assert.Equal((met, met, met ? "go" : ""), Seen(entry));
    }

    [Fact]
    public void AMissingVariableHidesItsButtonWithVariableNotFoundAndAnEntryWithNoButtonIsSkipped()
    {
        var lost = Entry("ghost", (Kind.GreaterOrEqual, 0, "any"));
        var kept = Entry("day", (Kind.GreaterOrEqual, 0, "any"));
        // The middle entry has no button and is expected to be logged as "Null Button" and
        // skipped, without stopping the entry after it.
        Run(5, lost, new Data { VariableName = "day" }, kept);
        Assert.Equal((false, false, "Variable Not Found"), Seen(lost));
        Assert.Contains("Variable not found: ghost", log);
        Assert.Contains("Button data incomplete for button: Null Button", log);
        Assert.Equal((true, true, "any"), Seen(kept));
        Assert.Equal("Button(day)", kept.Button.name);
    }
}
