/*
 * Checks that FungusTextManager exports the wording of a flowchart's Say, Menu and SetText
 * commands to a text file, and imports it back into the same commands by position. BuildStory
 * makes one block mixing two Says, two Menus and a SetText, and Wording lists every text in block
 * order. The tests compare that list after a round trip, after an edit, and when there is no file
 * or no flowchart.
 */
using System.IO;
using System.Linq;
using Fungus;
using UnityEngine;
using Xunit;

public class FungusTextManagerTests : SceneTest
{
    private Block block;
    private FungusTextManager manager;

    private FungusTextManager BuildStory()
    {
        Build("Flowchart", go =>
        {
            var flowchart = go.AddComponent<Flowchart>();
            block = go.AddComponent<Block>();
            block.BlockName = "Intro";
            block.CommandList.Add(Say("Hello"));
            block.CommandList.Add(Menu("Stay", "Go"));
            block.CommandList.Add(new SetText { text = "Chapter 1", targetObject = "Title" });
            block.CommandList.Add(Say("Bye"));
            block.CommandList.Add(Menu("Yes", "No"));
            manager = go.AddComponent<FungusTextManager>();
            manager.flowchart = flowchart;
            manager.outputPath = Path.Combine(dataPath, "fungus_text.txt");
        });
        return manager;
    }

    /// <summary>
    /// The Say's text is written and read through Set and Get by field name, while Menu options and
    /// SetText fields are assigned directly.
    /// </summary>
    private static Say Say(string text)
    {
        var say = new Say();
        Set(say, "storyText", text);
        return say;
    }

    private static Menu Menu(params string[] options)
    {
        var menu = new Menu();
        menu.options.AddRange(options.Select(o => new Menu.Option { text = o }));
        return menu;
    }

    /// <summary>
    /// SetText contributes both its text and its target object name, so a round trip has to keep
    /// both.
    /// </summary>
    private string[] Wording() => block.CommandList.SelectMany(c => c switch
    {
        Say say => new[] { (string)Get(say, "storyText") },
        Menu menu => menu.options.Select(o => o.text).ToArray(),
        SetText setText => new[] { setText.text, setText.targetObject },
        _ => new string[0],
    }).ToArray();

    [Fact]
    public void ExportThenImportKeepsEveryCommandsOwnWording()
    {
        BuildStory().ExportText();
        var before = Wording();

        manager.ImportText();

        Assert.Equal(new[] { "Hello", "Stay", "Go", "Chapter 1", "Title", "Bye", "Yes", "No" }, before);
        Assert.Equal(before, Wording());
    }

    [Fact]
    public void AnEditedSecondSayChangesOnlyTheSecondSay()
    {
        BuildStory().ExportText();
        // The export writes "Bye" inside double quotes. Only the second Say takes the new wording,
        // while the first keeps "Hello".
        File.WriteAllText(manager.outputPath, File.ReadAllText(manager.outputPath).Replace("\"Bye\"", "\"See you\""));

        manager.ImportText();

        Assert.Equal(new[] { "Hello", "Stay", "Go", "Chapter 1", "Title", "See you", "Yes", "No" }, Wording());
    }

    [Fact]
    public void ImportWithoutTheFileReportsItAndChangesNothing()
    {
        // Importing before any export finds no file, logs its path, and leaves every command as
        // built.
        BuildStory().ImportText();
        Assert.Contains($"File not found: {manager.outputPath}", log);
        Assert.Equal(new[] { "Hello", "Stay", "Go", "Chapter 1", "Title", "Bye", "Yes", "No" }, Wording());
    }

    [Fact]
    public void ExportWithoutAFlowchartReportsItAndWritesNoFile()
    {
        var tool = Add<FungusTextManager>("Tool", m => m.outputPath = Path.Combine(dataPath, "fungus_text.txt"));
        tool.ExportText();
        Assert.Contains("Flowchart not assigned!", log);
        // With no flowchart, the export stops before writing, so no file exists at the output
        // path.
        Assert.False(File.Exists(tool.outputPath));
    }
}
