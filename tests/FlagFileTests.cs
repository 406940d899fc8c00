using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlagFileTests : SceneTest
{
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
}
