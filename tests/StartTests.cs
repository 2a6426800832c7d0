using Xunit;

// The start: logo, title, level map; saves across starts; the server time sync and its retry.
public class StartTests
{
    [Fact]
    public void StartReachesTheLevelMap()
    {
        using (var run = new PlayerRun())
        {
            var output = run.Play("show", "wait 3", "show", "tap clickStartRange", "wait 3", "show WindowPanel");
            Assert.Contains("LogoTransition", output);
            Assert.Contains("Window_Start", output);
            Assert.Contains("Window_ChooseLevel", output);
        }
    }
}
