/*
 * Integer chach and string pony are saved from one flowchart, and the engine is restarted. They
 * are then loaded into a new flowchart reset to 0 and empty, which must end up holding 7 and
 * "pink".
 */
using UnityEngine;
using Xunit;

public class SaveLoadTests : SceneTest
{
    [Fact]
    public void SavedChachAndPonyAreLoadedBackAfterARestart()
    {
        var story = Story(("chach", 7), ("pony", "pink"));
        Add<SaveLoad>("SaveLoad", s => s.flowchart = story).SaveGame();

        Engine.Restart();
        story = Story(("chach", 0), ("pony", ""));
        Add<SaveLoad>("SaveLoad", s => s.flowchart = story).LoadGame();
        Assert.Equal((7, "pink"), (story.GetIntegerVariable("chach"), story.GetStringVariable("pony")));
    }
}
