/*
 * Two test classes cover ads and purchases. ShopTests seeds saves in-process through Prepare,
 * which runs BeginShop, the optional extra step and SaveAll, then drives scripted runs into the
 * classroom through Classroom, which sets the channel and prepends the way in. ShopRulesTests
 * works in-process: its constructor calls ShopTests.Begin and counts OnIAPPurchaseSuc events,
 * while Dispose removes that listener, clears the AdSdk flags, resets EngineLoop and deletes its
 * data directory. In both classes a purchase pays out only for a product that StoreService.Pay was
 * called for first.
 */
using System;
using System.IO;
using System.Linq;
using AdNetwork;
using Store;
using UnityEngine;
using Xunit;
using static PlayerRun;
using Object = UnityEngine.Object;

// Ads, the shop and purchases, played through the start: ad rewards, the GooglePlay shop and pop-ups, the channel
// and the signature check. The saves are written in-process, hence the collection.
[Collection("Game")]
public class ShopTests
{
    /// <summary>
    /// Sets up the game's data in-process over dataDir as the game does: configs, UIRoot (for its messages), the
    /// saves, PlayerDataCtrl and IAPCtrl.
    /// </summary>
    internal static void Begin(string dataDir)
    {
        OpenGame(dataDir);
        BeginShop();
    }

    // What Begin sets up past the configs.
    private static void BeginShop()
    {
        Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
        LocalDataCtrl.Init();
        PlayerDataCtrl.Init();
        IAPCtrl.Init();
    }

    /// <summary>
    /// Writes a save under dataDir: levels 1001 to lastLevel - 1 cleared, lastLevel unlocked; then more, and saves.
    /// </summary>
    private static void Prepare(string dataDir, int lastLevel, Action more = null)
    {
        InGame(dataDir, () =>
        {
            BeginShop();
            // For lastLevel 1003, 1001 and 1002 are cleared and 1003 is unlocked but not cleared.
            for (var id = 1001; id <= lastLevel; id++)
            {
                var level = LocalDataCtrl.Instance._PlayState.PlayRiddleStates.Get(id);
                level.IsUnlock = true;
                level.ClearCount = id < lastLevel ? 1 : 0;
            }
            // The extra step runs with the controllers already set up and before SaveAll, so what
            // it changes is saved too.
            more?.Invoke();
            LocalDataCtrl.Instance.SaveAll();
        });
    }

    private static string Classroom(PlayerRun run, string channel, params object[] steps)
    {
        run.Env["GAME_CHANNEL"] = channel;
        // Every run here starts at the title, passes the map and waits in the classroom before the
        // test's own commands.
        var start = new object[] { "wait 3", "tap clickStartRange", "wait 3", "tap EnterClassroom/_Button", "wait 3" };
        var all = new object[start.Length + steps.Length];
        start.CopyTo(all, 0);
        steps.CopyTo(all, start.Length);
        return run.Play(all);
    }

    // What the last such command printed, up to the next command.
    private static string After(string output, string command)
    {
        // This skips the echoed "> " and the command, then stops at the next line that starts ">
        // ", so only that command's own output is kept, unlike the After in SettingsTests.
        var from = output.LastIndexOf("> " + command) + command.Length + 2;
        var to = output.IndexOf("\n> ", from);
        return to < 0 ? output.Substring(from) : output.Substring(from, to - from);
    }

    [Fact]
    public void AdsPayHpAndKeys()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1003);
            // One ad from the HP pop-up and one from the key panel are played.
            var output = Classroom(run, "TapTap", "tap PlusHP", "wait 1", "show PopWindowPanel", "tap _Btn_Bonus_Ad",
                "wait 1", "show HpPanel", "tap KeyPannel", "wait 1", "tap _RewardButton", "wait 1", "show KeyPannel");
            Assert.Contains("Pop_AwardByAds_HP", output);
            // After the ad the HP panel reads 15, and after the key ad the key count reads 4.
            Assert.Contains("txtHeartPoint  \"15\"", After(output, "show HpPanel"));
            Assert.Contains("_KeyNumber  \"4\"", After(output, "show KeyPannel"));
        }
    }

    [Fact]
    public void ShopOnGooglePlayShowsCountsPaysAdCellsAndLeavesPurchasesUnpaid()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1003);
            // The star ad cell is tapped, and then Cell_5, a paid cell that was never paid for.
            var output = Classroom(run, "GooglePlay", "tap _Btn_Shop", "wait 1", "show Pop_Shop(Clone)",
                "tap Cell_Star_Ad/_Button", "wait 1", "tap Cell_5/_Button", "wait 1", "show Boards");
            var shop = After(output, "show Pop_Shop(Clone)");
            Assert.Contains("HP  \"当前拥有：10\"", shop);
            Assert.Contains("_Price  \"1\"", shop);
            // The unpaid purchase prints as not paid and delivers nothing, while the ad cell alone
            // brings the star count to 50.
            Assert.Contains("star_1 not paid", output);
            Assert.Contains("Star  \"当前拥有：50\"", After(output, "show Boards"));
        }
    }

    [Fact]
    public void ChannelSettingPicksTheNonGooglePlayTwins()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1003);
            var output = Classroom(run, "TapTap", "show LeftPannel", "tap btnClassCommittee", "wait 1", "show PopWindowPanel");
            // On this channel the left panel has no shop button, and the committee button opens
            // the pop-up without the GP suffix.
            Assert.DoesNotContain("_Btn_Shop", After(output, "show LeftPannel"));
            Assert.Contains("Pop_ClassCommittee(Clone)", output);
        }
    }

    [Fact]
    public void GooglePlayCommitteeAndSchoolMasterGiveTimeByAdAndStayUnpaid()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1003);
            var output = Classroom(run, "GooglePlay", "tap btnClassCommittee", "wait 1", "tap _MainBtn", "wait 1",
                "show btnClassCommittee", "tap btnClassCommittee", "wait 1", "tap _PurchaseBtn", "wait 1",
                "tap SchoolMasterButton/_ButtonTrigger", "wait 1", "tap _RewardButton", "wait 1", "show SchoolMasterButton",
                "tap SchoolMasterButton/_ButtonTrigger", "wait 1", "tap _PurchaseButton", "wait 1");
            // The committee's ad gives a patrol time of 01:00, and the school master's ad shows a
            // 04:59 countdown; both purchase buttons print not paid.
            Assert.Contains("partrolRemain  \"01:00\"", After(output, "show btnClassCommittee"));
            Assert.Contains("_CountDown  \"04:59\"", After(output, "show SchoolMasterButton"));
            Assert.Contains("class_committee not paid", output);
            Assert.Contains("school_master not paid", output);
        }
    }

    [Fact]
    public void TestPaidEternalPurchasesNeedNoMoreAds()
    {
        using (var run = new PlayerRun())
        {
            // Paying each product and then purchasing it during the seed makes both eternal before
            // the run begins.
            Prepare(run.DataDir, 1003, () =>
            {
                StoreService.Pay("class_committee");
                StoreService.Pay("school_master");
                IAPCtrl.Instance.Purchase((int)IAPItemsID.ClassCommittee);
                IAPCtrl.Instance.Purchase((int)IAPItemsID.SchoolMaster);
            });
            var output = Classroom(run, "GooglePlay", "show SchoolMasterButton", "show btnClassCommittee",
                "tap btnClassCommittee", "wait 1", "show PopWindowPanel", "tap _EternalActiveToggle", "tap _MainBtn",
                "wait 1", "show Window_HangUp(Clone)/btnClassCommittee");
            Assert.Contains("_CountDown  \"∞\"", After(output, "show SchoolMasterButton"));
            Assert.Contains("On", After(output, "show btnClassCommittee"));
            Assert.Contains("partrolRemain  \"∞\"", After(output, "show btnClassCommittee"));
            Assert.Contains("Pop_ClassCommitteeGP", After(output, "show PopWindowPanel"));
            // With both items owned, no ad button shows anywhere in the run.
            Assert.DoesNotContain("WatchAd", output);
            // Tapping the eternal toggle and confirming leaves the committee button without its On
            // state.
            Assert.DoesNotContain("On", After(output, "show Window_HangUp(Clone)/btnClassCommittee"));
        }
    }

    [Fact]
    public void SignatureCheckPopsUnReliableFromLevel1015AndNothingClosesIt()
    {
        using (var run = new PlayerRun())
        {
            // At lastLevel 1014 no check pop-up appears; the same data directory is then seeded to
            // 1015.
            Prepare(run.DataDir, 1014);
            var before = Classroom(run, "TapTap", "show PopWindowPanel");
            Prepare(run.DataDir, 1015);
            // No close button; taps by point on the pop-up and on the mask beside it change nothing.
            var closing = new[] { "tap Pop_UnReliable(Clone)/m_CloseButton", "tap 0 0", "tap 300 -500", "wait 3", "show UIRoot(Clone)" };
            var classroom = Classroom(run, "TapTap", closing);
            // The level run taps the third tile of the map's first page, a level already cleared
            // at this seed, then tries the same closing commands.
            var level = run.Play(new[] { "wait 3", "tap clickStartRange", "wait 3", "tap 330 300", "wait 3" }.Concat(closing).ToArray());
            Assert.DoesNotContain("Pop_UnReliable", before);
            foreach (var output in new[] { classroom, level })
            {
                // The close button is not active, so its tap prints that no active object was
                // found.
                Assert.Contains("no active object Pop_UnReliable(Clone)/m_CloseButton", output);
                Assert.Contains("Pop_UnReliable", After(output, "show UIRoot(Clone)"));
            }
            Assert.Contains("GameView_Riddle", After(level, "show UIRoot(Clone)"));
        }
    }
}

// The rules of purchases and ad rewards, in-process: a test's own call pays the store.
[Collection("Game")]
public class ShopRulesTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own data directory.
    /// </summary>
    private readonly string _DataDir = Path.Combine(Path.GetTempPath(), "game-shop-" + Guid.NewGuid().ToString("N"));
    private int _Paid;
    private Action<OnIAPPurchaseSucArgs> _OnPaid;

    public ShopRulesTests()
    {
        ShopTests.Begin(_DataDir);
        // The handler is kept in a field so that Dispose can remove the same delegate.
        _OnPaid = args => _Paid++;
        EventCentre.AddListener(GameEventType.OnIAPPurchaseSuc, _OnPaid);
    }

    public void Dispose()
    {
        EventCentre.RemoveListener(GameEventType.OnIAPPurchaseSuc, _OnPaid);
        AdSdk.NoFill = false;
        AdSdk.CloseBeforeEnd = false;
        EngineLoop.Reset();
        if (Directory.Exists(_DataDir))
        {
            Directory.Delete(_DataDir, true);
        }
    }

    /// <summary>
    /// Indices 0 to 5 are HP, keys, stars, prepare points, committee eternal and school master
    /// eternal; the Theory's kind argument indexes this array.
    /// </summary>
    private static int[] Owned()
    {
        var player = PlayerDataCtrl.Instance;
        return new[] { player.HeartPoint, player.GetKeyCount(), player.GetStar(), player.GetPreparePoint(),
            player._PlayerData._IsClassCommitteeEternal ? 1 : 0, SchoolMaster.SchoolMasterCtrl.Instance._State._IsEternalSchoolMaster ? 1 : 0 };
    }

    [Fact]
    public void UnpaidPurchasePaysNothing()
    {
        var before = Owned();
        // Every IAP item is purchased without any payment.
        foreach (IAPItemsID id in Enum.GetValues(typeof(IAPItemsID)))
        {
            IAPCtrl.Instance.Purchase((int)id);
        }
        Assert.Equal(before, Owned());
        Assert.Equal(0, _Paid);
    }

    [Theory]
    [InlineData(IAPItemsID.HP_1, "hp_1", 0, 10)]
    [InlineData(IAPItemsID.Key_2, "key_2", 1, 25)]
    [InlineData(IAPItemsID.Star_1, "star_1", 2, 100)]
    [InlineData(IAPItemsID.Bulb_2, "bulb_2", 3, 50)]
    [InlineData(IAPItemsID.ClassCommittee, "class_committee", 4, 1)]
    [InlineData(IAPItemsID.SchoolMaster, "school_master", 5, 1)]
    public void TestPaidPurchasePaysItsProductOnce(IAPItemsID id, string product, int kind, int amount)
    {
        // Key_2, for example, expects only index 1 to grow by 25. The purchase is called twice
        // after a single payment, and only one delivery and one success event are expected.
        var expected = Owned();
        expected[kind] += amount;
        StoreService.Pay(product);
        IAPCtrl.Instance.Purchase((int)id);
        IAPCtrl.Instance.Purchase((int)id);
        Assert.Equal(expected, Owned());
        Assert.Equal(1, _Paid);
    }

    [Fact]
    public void UnfinishedPaidOrderIsDeliveredAtStart()
    {
        var keys = PlayerDataCtrl.Instance.GetKeyCount();
        StoreService.Pay("key_1");
        // Starting IAPCtrl again delivers the order paid before it, so key_1's 5 keys arrive
        // without a Purchase call.
        IAPCtrl.Init();
        Assert.Equal(keys + 5, PlayerDataCtrl.Instance.GetKeyCount());
        Assert.Equal(1, _Paid);
    }

    [Fact]
    public void AdRewardIsPaidOnlyWhenTheVideoWasWatchedToTheEnd()
    {
        var paid = 0;
        // The ad manager is set up before any reward is played.
        AdPlayManager.Instance.Init();
        // The next video is closed before it ends, so no reward is paid and the manager no longer
        // counts as playing, which leaves the next play free to start.
        AdSdk.CloseBeforeEnd = true;
        AdPlayManager.Instance.PlayReward(() => paid++, new PlayRewardArgs());
        Assert.Equal(0, paid);
        Assert.False(AdPlayManager.Instance.IsPlayingAD);
        AdSdk.CloseBeforeEnd = false;
        AdPlayManager.Instance.PlayReward(() => paid++, new PlayRewardArgs());
        Assert.Equal(1, paid);
    }

    [Fact]
    public void NoAdAtAllShowsTheNoFillMessage()
    {
        var paid = 0;
        var notFilled = 0;
        Action<PlayRewardArgs> onNotFill = args => notFilled++;
        // The counting listener is added only for the single play and removed before the asserts,
        // so it cannot count events in later tests.
        EventCentre.AddListener(GameEventType.RewardNotFill, onNotFill);
        AdPlayManager.Instance.Init();
        // With no fill, the reward callback never runs, RewardNotFill fires once, and the no-video
        // hint shows.
        AdSdk.NoFill = true;
        AdPlayManager.Instance.PlayReward(() => paid++, new PlayRewardArgs());
        EventCentre.RemoveListener(GameEventType.RewardNotFill, onNotFill);
        Assert.Equal(0, paid);
        Assert.Equal(1, notFilled);
        Assert.Contains("没有获取到视频", EngineLoop.Show("_UIHints"));
    }
}
