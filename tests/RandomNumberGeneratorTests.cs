/*
 * These tests cover a dice component that writes a drawn integer into a flowchart variable and
 * appends it to a comma-separated history variable, skipping any number already in that history.
 * Each test builds a fresh story and generator through Scene, then reads both variables back
 * through Values.
 */
using System.Linq;
using Fungus;
using Xunit;
using YourNamespace;

public class RandomNumberGeneratorTests : SceneTest
{
    private Flowchart story;
    private RandomNumberGenerator generator;

    /// <summary>
    /// The story starts with number at 0 and drawn set to the given history, so a test can preload
    /// numbers that must be skipped.
    /// </summary>
    private void Scene(int min, int max, string history)
    {
        story = Story(("number", 0), ("drawn", history));
        generator = Add<RandomNumberGenerator>("Dice", g =>
        {
            Set(g, "flowchart", story);
            Set(g, "minValue", min);
            Set(g, "maxValue", max);
            Set(g, "variableName", "number");
            Set(g, "historyVariableName", "drawn");
        });
    }

    private (int, string) Values() => (story.GetIntegerVariable("number"), story.GetStringVariable("drawn"));

    [Fact]
    public void EachNumberOfTheRangeIsDrawnOnceAndClearHistoryStartsOver()
    {
        Scene(4, 6, "");
        for (int i = 0; i < 3; i++) generator.GenerateNumber();
        // The history is split on commas and parsed. With range 4 to 6, three draws must hold 4, 5
        // and 6 once each in some order, and the last entry equals the current number.
        var drawn = story.GetStringVariable("drawn").Split(',').Select(int.Parse).ToArray();
        Assert.Equal(new[] { 4, 5, 6 }, drawn.OrderBy(n => n));
        Assert.Equal(drawn[2], story.GetIntegerVariable("number"));

        generator.ClearHistory();
        Assert.Equal("", story.GetStringVariable("drawn"));
        generator.GenerateNumber();
        var (number, history) = Values();
        // After clearing, the first draw leaves a history of exactly that one number, with no
        // leading comma.
        Assert.Equal(number.ToString(), history);
    }

    [Theory]
    [InlineData("2,3", 1)]
    [InlineData("1,3", 2)]
    [InlineData("1,2", 3)]
    public void ANumberInTheHistoryIsNeverDrawnAgain(string history, int expected)
    {
        Scene(1, 3, history);
        generator.GenerateNumber();
        // With two of 1 to 3 in the history only one number remains, so "2,3" forces 1 and the
        // history becomes "2,3,1".
        Assert.Equal((expected, $"{history},{expected}"), Values());
    }

    [Fact]
    public void WhenAllNumbersAreDrawnItWarnsAndChangesNothing()
    {
        Scene(1, 3, "3,1,2");
        generator.GenerateNumber();
        // Once the whole range is in the history, the warning must appear in the log.
        Assert.Contains("Все возможные числа уже были сгенерированы!", log);
        // The number keeps its initial 0 and the history is left unchanged.
        Assert.Equal((0, "3,1,2"), Values());
    }
}
