/*
 * Checks that GameSaveLoad writes every flowchart variable as a name:value line to save_game.txt
 * when the save button is clicked, and that either load button reads them back.
 */
using System.IO;
using Fungus;
using UnityEngine;
using Xunit;

public class GameSaveLoadTests : SceneTest
{
    private Flowchart story;
    private GameSaveLoad game;

    private string SaveFile => Path.Combine(dataPath, "save_game.txt");

    private void Scene(params (string, object)[] variables)
    {
        story = Story(variables);
        game = Add<GameSaveLoad>("SaveLoad", g =>
        {
            g.flowchart = story;
            g.saveButton = NewButton("Save");
            g.loadButton1 = NewButton("Load1");
            g.loadButton2 = NewButton("Load2");
        });
        Engine.Step();
    }

    private (int, bool, bool, float, string) Values() => (story.GetIntegerVariable("n"), story.GetVariable<BooleanVariable>("on").Value,
        story.GetVariable<BooleanVariable>("off").Value, story.GetVariable<FloatVariable>("f").Value, story.GetStringVariable("s"));

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void TheSaveButtonWritesEveryVariableAndEachLoadButtonReadsThemBack(int loadButton)
    {
        Scene(("n", 5), ("on", true), ("off", false), ("f", 1.5f), ("s", "hi"));
        game.saveButton.onClick.Invoke();
        // Booleans are written as 1 and 0, and the float line uses the same default formatting as
        // the interpolated 1.5f.
        Assert.Equal(new[] { "n:5", "on:1", "off:0", $"f:{1.5f}", "s:hi" }, File.ReadAllLines(SaveFile));

        Engine.Restart();
        Scene(("n", 0), ("on", false), ("off", true), ("f", 0f), ("s", ""));
        (loadButton == 1 ? game.loadButton1 : game.loadButton2).onClick.Invoke();
        Assert.Equal((5, true, false, 1.5f, "hi"), Values());
    }

    [Fact]
    public void EachLineGoesToTheFirstVariableOfItsNameWhoseTypeTakesTheValue()
    {
        // Each line goes to the first variable of its name that accepts the value. "seven" fails
        // as an integer and lands in string x, while 8 lands in integer y and leaves string y
        // alone. on:true sets on to false, oops leaves f at 2, and s keeps everything after the
        // first colon. Lines with no colon or an unknown name are skipped.
        File.WriteAllText(SaveFile, "x:seven\ny:8\non:true\nf:oops\ns:a:b\nno colon\nghost:1\n");
        Scene(("x", 3), ("x", "old"), ("y", 0), ("y", "old"), ("on", true), ("f", 2f), ("s", ""));
        game.loadButton1.onClick.Invoke();
        Assert.Equal((3, "seven", 8, "old"), (story.GetIntegerVariable("x"), story.GetStringVariable("x"), story.GetIntegerVariable("y"), story.GetStringVariable("y")));
        Assert.Equal((false, 2f, "a:b"), (story.GetVariable<BooleanVariable>("on").Value, story.GetVariable<FloatVariable>("f").Value, story.GetStringVariable("s")));
    }

    [Fact]
    public void LoadingWithoutASaveFileWarnsAndChangesNothing()
    {
        Scene(("n", 1));
        game.loadButton2.onClick.Invoke();
        Assert.Contains($"Файл сохранения не найден: {SaveFile}", log);
        Assert.Equal(1, story.GetIntegerVariable("n"));
    }
}
