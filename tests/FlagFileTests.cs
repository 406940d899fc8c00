/*
 * Checks the ten-flag save file shared by VariableManager, which writes flags through its change
 * and reset methods, and ButtonImageChanger42, which reads it and shows image1 on each gadget
 * whose flag is 1. The file is one comma-joined line of ten integers in dataPath. A missing file
 * is created from the current flags, and a file with the wrong count or a non-number is reported
 * and left as it is. Gadgets and Manager each step once so the component's start-up load runs
 * before assertions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlagFileTests : SceneTest
{
    private readonly Sprite off = new("off"), on = new("on");

    private string SaveFile => Path.Combine(dataPath, "save_data.txt");

    /// <summary>
    /// setup runs during the component's setup, so flags such as var2 are set before the first step
    /// loads or creates the file.
    /// </summary>
    private Image[] Gadgets(System.Action<ButtonImageChanger42> setup = null)
    {
        var images = Enumerable.Range(0, 10).Select(i => NewImage("Gadget" + i)).ToArray();
        Add<ButtonImageChanger42>("Gadgets", c =>
        {
            c.buttonImages = images;
            c.image0 = off;
            c.image1 = on;
            setup?.Invoke(c);
        });
        Engine.Step();
        return images;
    }

    private VariableManager Manager()
    {
        var manager = Add<VariableManager>("Flags", m =>
        {
            m.resetButton = NewButton("Reset");
            m.changingButton = NewButton("Flag1");
            m.imageWhenZero = off;
            m.imageWhenOne = on;
        });
        Engine.Step();
        return manager;
    }

    /// <summary>
    /// Builds the expected file text: Flags(0, 1, 0) gives "0,1,0", and Flags(new int[10]) gives
    /// ten zeros.
    /// </summary>
    private static string Flags(params int[] values) => string.Join(",", values);

    /// <summary>
    /// Pairs the flag-1 button's sprite with the raw file text, so one assertion covers both what
    /// is shown and what is saved.
    /// </summary>
    private (Sprite, string) Seen(VariableManager m) => (m.changingButton.image.sprite, File.ReadAllText(SaveFile));

    [Fact]
    public void AFlagThatVariableManagerSetsReachesButtonImageChanger42()
    {
        var on = new Sprite("on");
        var off = new Sprite("off");
        Build("Flags", go =>
        {
            var manager = go.AddComponent<VariableManager>();
            manager.resetButton = go.AddComponent<Button>();
        });
        Engine.Step();
        // ChangeVar3 writes the third flag, which the gadget component built afterwards reads as
        // the 1 at index 2.
        Object.FindObjectsOfType<VariableManager>()[0].ChangeVar3();

        var images = Enumerable.Range(0, 10).Select(i => new GameObject("Gadget" + i).AddComponent<Image>()).ToArray();
        Build("Gadgets", go =>
        {
            var changer = go.AddComponent<ButtonImageChanger42>();
            changer.buttonImages = images;
            changer.image0 = off;
            changer.image1 = on;
        });
        Engine.Step();

        Assert.Equal("0,0,1,0,0,0,0,0,0,0", File.ReadAllText(Path.Combine(dataPath, "save_data.txt")));
        Assert.Equal(new[] { off, off, on, off, off, off, off, off, off, off }, images.Select(i => i.sprite));
    }

    [Fact]
    public void AMissingFlagFileIsCreatedFromTheCurrentFlags()
    {
        var images = Gadgets(c => c.var2 = 1);
        Assert.Equal(Flags(0, 1, 0, 0, 0, 0, 0, 0, 0, 0), File.ReadAllText(SaveFile));
        Assert.Equal(new[] { off, on, off, off, off, off, off, off, off, off }, images.Select(i => i.sprite));
    }

    [Fact]
    public void EachGadgetShowsImage1OnlyWhenItsLoadedFlagIsExactly1()
    {
        // Only exactly 1 counts: the 2 and the -1 show image0 just as 0 does.
        File.WriteAllText(SaveFile, Flags(1, 2, -1, 0, 0, 0, 0, 0, 0, 1));
        var images = Gadgets();
        Assert.Equal(new[] { on, off, off, off, off, off, off, off, off, on }, images.Select(i => i.sprite));
    }

    /// <summary>
    /// A short line and a non-number line each fail to load. Since both components load at start,
    /// each error is expected twice.
    /// </summary>
    [Theory]
    [InlineData("1,1,1", "Invalid save file format.")]
    [InlineData("x,1,1,1,1,1,1,1,1,1", "Failed to load variables: ")]
    public void ABadFlagFileIsReportedAndLeavesEveryFlagAsItWas(string content, string error)
    {
        File.WriteAllText(SaveFile, content);
        var images = Gadgets();
        var manager = Manager();
        Assert.Equal(2, log.Count(l => l.StartsWith(error)));
        Assert.All(images, i => Assert.Equal(off, i.sprite));
        // Neither component rewrites the bad file, and the flag-1 button keeps image0.
        Assert.Equal((off, content), Seen(manager));
    }

    [Fact]
    public void ChangeVar1TogglesFlag1AndTheButtonSpriteWritingEachChange()
    {
        var manager = Manager();
        // With no file, a fresh manager writes ten zeros.
        Assert.Equal((off, Flags(new int[10])), Seen(manager));
        manager.ChangeVar1();
        Assert.Equal((on, Flags(1, 0, 0, 0, 0, 0, 0, 0, 0, 0)), Seen(manager));
        manager.ChangeVar1();
        Assert.Equal((off, Flags(new int[10])), Seen(manager));
    }

    [Fact]
    public void TheResetButtonWritesEveryFlagAs0()
    {
        // Flag 1 is loaded as 1, so the button starts on image1. Reset then writes ten zeros and
        // returns the button to image0.
        File.WriteAllText(SaveFile, "1,1,1,1,1,1,1,1,1,1");
        var manager = Manager();
        Assert.Equal(on, manager.changingButton.image.sprite);
        manager.resetButton.onClick.Invoke();
        Assert.Equal((off, Flags(new int[10])), Seen(manager));
    }

    [Fact]
    public void ChangeVar2ToChangeVar10EachSetOnlyTheirOwnFlagTo1()
    {
        var m = Manager();
        var calls = new System.Action[] { m.ChangeVar2, m.ChangeVar3, m.ChangeVar4, m.ChangeVar5, m.ChangeVar6, m.ChangeVar7, m.ChangeVar8, m.ChangeVar9, m.ChangeVar10 };
        for (int i = 0; i < calls.Length; i++)
        {
            calls[i]();
            // After the call at index i, flags 1 through i + 1 are set. For example, i = 0
            // (ChangeVar2) gives 0,1,0,... and each later call adds one more flag without clearing
            // earlier ones.
            Assert.Equal(Flags(Enumerable.Range(0, 10).Select(n => n >= 1 && n <= i + 1 ? 1 : 0).ToArray()), File.ReadAllText(SaveFile));
        }
        // A second ChangeVar2 leaves flag 2 at 1, unlike ChangeVar1, which toggles.
        m.ChangeVar2();
        Assert.Equal(Flags(0, 1, 1, 1, 1, 1, 1, 1, 1, 1), File.ReadAllText(SaveFile));
    }

    [Fact]
    public void TheFlagsSurviveARestart()
    {
        var manager = Manager();
        manager.ChangeVar1();
        manager.ChangeVar4();

        // After the restart, the new manager loads flags 1 and 4 from the file, and ChangeVar2
        // adds flag 2 to them.
        Engine.Restart();
        manager = Manager();
        manager.ChangeVar2();
        Assert.Equal((on, Flags(1, 1, 0, 1, 0, 0, 0, 0, 0, 0)), Seen(manager));
    }
}
