/*
 * Checks that ExitGame quits the application, as shown by the logged quit message.
 */
using Xunit;

public class ExitButtonTests : SceneTest
{
    [Fact]
    public void ExitGameQuitsThePlayer()
    {
        Add<ExitButton>("Exit").ExitGame();
        Assert.Contains("Application.Quit: the player quits.", log);
    }
}
