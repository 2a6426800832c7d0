/*
 * xUnit tests drive a PlayerRun with scripted steps and check the text each Play call returns; one
 * run serves both starts in the save test, and a script step can be an Action that starts the
 * server mid-script.
 */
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

    [Fact]
    public void SavesAreKeptAcrossStarts()
    {
        using (var run = new PlayerRun())
        {
            // Both starts reuse the same run, so anything the first one saves is present for the
            // second.
            var first = run.Play("wait 3", "tap clickStartRange", "wait 3", "quit");
            var second = run.Play("wait 3", "tap clickStartRange", "wait 3", "quit");
            // 重置 must show on the first start and not on the second.
            Assert.Contains("重置", first);
            Assert.DoesNotContain("重置", second);
            Assert.DoesNotContain("加载遇到错误", second);
        }
    }

    [Fact]
    public void WithoutServerTheTitleAsksToSyncAndReLinkGetsThrough()
    {
        using (var run = new PlayerRun(withServer: false))
        {
            // StartServer runs between steps, after the sync popup is shown, and ReLink is then
            // tapped twice.
            var output = run.Play("wait 3", "tap clickStartRange", "wait 1", "show PopWindowPanel",
                (System.Action)run.StartServer, "tap ReLink", "wait 2", "tap ReLink", "wait 1",
                "tap clickStartRange", "wait 3", "show WindowPanel");
            Assert.Contains("Pop_SyncServerTime", output);
            // Only text after the last show WindowPanel counts; if that marker is absent,
            // LastIndexOf returns -1 and Substring throws.
            Assert.Contains("Window_ChooseLevel", output.Substring(output.LastIndexOf("> show WindowPanel")));
        }
    }
}
