/*
 * Checks how FungusMessageSender chooses a message. Groups are tried by ascending priority, the
 * first whose conditions all hold sends its next message, and once that group is used up the
 * default "zagl" is sent. Progress is kept in the flowchart string sentMessagesStatus as id|index
 * pairs joined by semicolons, read back on every send. Send returns the text of the last logged
 * Fungus message line.
 */
using System.Linq;
using Fungus;
using Xunit;
using Op = FungusMessageCondition.ComparisonOperator;

public class FungusMessageSenderTests : SceneTest
{
    private Flowchart story;
    private FungusMessageSender sender;

    private static FungusMessageGroup Group(string id, int priority, params string[] messages) =>
        new() { ID = id, Приоритет = priority, Имя = id, Сообщения = messages.ToList() };

    private static FungusMessageCondition If(string variable, Op op, int value) =>
        new() { ИмяПеременной = variable, ОператорСравнения = op, ЗначениеДляСравнения = value };

    private void Scene(string status, params FungusMessageGroup[] groups)
    {
        story = Story(("day", 5), ("sentMessagesStatus", status));
        sender = Add<FungusMessageSender>("Sender", s =>
        {
            s.Flowchart = story;
            s.ГруппыСообщений.AddRange(groups);
        });
    }

    private string Send()
    {
        sender.ProcessAndSendMessage();
        // Substring(16) drops the 16-character "Fungus message: " prefix.
        return log.Last(l => l.StartsWith("Fungus message: ")).Substring(16);
    }

    private string Status => story.GetStringVariable("sentMessagesStatus");

    [Fact]
    public void TheFirstGroupByPriorityWhoseConditionsAllHoldSendsItsMessagesInTurnThenTheDefault()
    {
        var late = Group("late", 2, "l1");
        var blocked = Group("blocked", 0, "b1");
        // blocked has the best priority, but the greater-than-9 check fails at day 5, so the whole
        // group is skipped even though its other conditions hold.
        blocked.Условия.AddRange(new[] { If("day", Op.EQ, 5), If("day", Op.GT, 9), If("day", Op.GTE, 0) });
        var first = Group("first", 1, "f1", "f2");
        first.Условия.Add(If("day", Op.EQ, 5));
        Scene("", late, blocked, first);

        Assert.Equal("f1", Send());
        // An index of -1 marks a group with nothing sent yet; after f1, first is at 0.
        Assert.Equal("blocked|-1;first|0;late|-1", Status);
        Assert.Equal("f2", Send());
        // After f2 the group is used up, so the default goes out and the index stays at 1.
        Assert.Equal("zagl", Send());
        Assert.Equal("blocked|-1;first|1;late|-1", Status);
    }

    /// <summary>
    /// With three messages, index 1 sends m3 and index 2 leaves only the default. A pair that is
    /// not exactly id|number, such as "broken", "g|one" or "g|one|2", is skipped, so "g|0" in the
    /// second row still applies.
    /// </summary>
    [Theory]
    [InlineData("g|1", "m3")]
    [InlineData("x|0;g|0;broken;g|one|2", "m2")]
    [InlineData("g|one", "m1")]
    [InlineData("g|2", "zagl")]
    public void ProgressIsReadBackFromTheStatusStringSkippingMalformedPairs(string status, string expected)
    {
        Scene(status, Group("g", 0, "m1", "m2", "m3"));
        Assert.Equal(expected, Send());
    }

    [Fact]
    public void ProgressStartsOverWhenTheStoryResetsTheStatus()
    {
        Scene("", Group("g", 0, "m1", "m2"));
        Send();
        story.SetStringVariable("sentMessagesStatus", "");
        Assert.Equal("m1", Send());
        // A status that lacks this group's id also starts it from the first message.
        story.SetStringVariable("sentMessagesStatus", "other|0");
        Assert.Equal("m1", Send());
    }

    /// <summary>
    /// day is 5, and each pair of rows sits on both sides of one operator's boundary. A failing
    /// condition leaves only the default.
    /// </summary>
    [Theory]
    [InlineData(Op.EQ, 5, true)]
    [InlineData(Op.EQ, 4, false)]
    [InlineData(Op.NEQ, 5, false)]
    [InlineData(Op.NEQ, 4, true)]
    [InlineData(Op.GT, 4, true)]
    [InlineData(Op.GT, 5, false)]
    [InlineData(Op.LT, 6, true)]
    [InlineData(Op.LT, 5, false)]
    [InlineData(Op.GTE, 5, true)]
    [InlineData(Op.GTE, 6, false)]
    [InlineData(Op.LTE, 5, true)]
    [InlineData(Op.LTE, 4, false)]
    public void EachOperatorComparesTheVariableWithTheValue(Op op, int value, bool holds)
    {
        var group = Group("g", 0, "yes");
        group.Условия.Add(If("day", op, value));
        Scene("", group);
        Assert.Equal(holds ? "yes" : "zagl", Send());
    }

    [Fact]
    public void AConditionOnAMissingVariableSkipsItsGroup()
    {
        var ghost = Group("ghost", 0, "boo");
        // Even a not-equal test fails when its variable is missing, so the next group by priority
        // sends instead.
        ghost.Условия.Add(If("none", Op.NEQ, 1));
        Scene("", ghost, Group("next", 1, "hi"));
        Assert.Equal("hi", Send());
        Assert.Contains("Переменная не найдена: none", log);
    }
}
