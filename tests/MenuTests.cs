/*
 * Each test plays the game through the Game helper: it boots a fresh device, loads scenes, sends
 * player commands, steps frames while the local server answers on other threads, then checks
 * texts, open windows and what was saved in PlayerPrefs. The helpers below read saved state back
 * (Stored, Bought), start the game again on the same device (Relaunch) and send requests as other
 * devices (Post). Tests share static state (Game.Server, PublicDataControl.PDC,
 * SaveInServer.Instance, the device id), so each test starts with Game.Boot or Game.Menu before
 * anything else.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A loopback address on port 1; the tests below use it as the site address wherever they
    /// expect the request to fail.
    /// </summary>
    const string Closed = "http://127.0.0.1:1/";

    static string Text(string name) => Game.Find<Text>(name).text;

    /// <summary>
    /// Builds a second PublicDataControl from the encrypted saved string. PDC is kept and put back
    /// around the constructor, so reading the saved copy leaves the game's live object in place.
    /// </summary>
    static PublicDataControl Stored()
    {
        PublicDataControl keep = PublicDataControl.PDC;
        var saved = new PublicDataControl(Encryptor.Decrypt(PlayerPrefs.GetString("oUno6w")));
        PublicDataControl.PDC = keep;
        return saved;
    }

    /// <summary>
    /// A new HistoryBuy is reloaded on every call, so each call sees what is saved at that moment;
    /// this lets it be polled inside WaitFor.
    /// </summary>
    static HistoryBuy Bought()
    {
        var h = new HistoryBuy();
        h.Relaod();
        return h;
    }

    /// <summary>Quits and starts the game again on the same device: everything in memory is gone, PlayerPrefs stay.</summary>
    static void Relaunch()
    {
        // The device id is read before Reset and written back, so the server still sees the same
        // device. PrefsPath is not changed, unlike in Boot, so PlayerPrefs survive, and the
        // running server is kept.
        string device = SystemInfo.deviceUniqueIdentifier;
        EngineHost.Reset();
        SystemInfo.deviceUniqueIdentifier = device;
        PublicDataControl.PDC = null;
        Scenes.Register();
        EngineHost.LoadScene("Intro");
        SaveInServer.Instance.SiteAddress = Game.Server.SiteAddress;
        Game.Restart();
    }

    /// <summary>SendData from another device; waits for the answer: success, action, reply.</summary>
    static (bool, string, string) Post(string device, string data, string action)
    {
        (bool, string, string)? got = null;
        // ??= keeps only the first answer that arrives after subscribing, whatever its action, so
        // the game's own requests must already be answered.
        SaveInServer.DonePublicData h = (e, a, r) => got ??= (e.Success, a, r);
        SaveInServer.Instance.OnDonePublicData += h;
        string me = SystemInfo.deviceUniqueIdentifier;
        // The id is swapped in before SendData and restored only after the answer, so the request
        // goes out as the other device.
        SystemInfo.deviceUniqueIdentifier = device;
        SaveInServer.Instance.SendData(data, action);
        Assert.True(Game.WaitFor(() => got != null));
        SystemInfo.deviceUniqueIdentifier = me;
        SaveInServer.Instance.OnDonePublicData -= h;
        return got.Value;
    }

    [Fact]
    public void Intro()
    {
        Game.Boot();
        Image logo = Game.Find<Image>("Logo");
        Scrollbar bar = Game.Find<Scrollbar>("ProgressBar");
        // The logo starts fully transparent.
        Assert.Equal(0, logo.color.a);
        var sizes = new List<float>();
        float shown = 0;
        Assert.True(Game.WaitFor(() =>
        {
            // A size is recorded only when it changes while Intro is current, and the logo's alpha
            // at that change is kept. sizes[0] is the starting size, so GetRange(1, 3) checks the
            // next three steps: 0, 0.3, 0.6.
            if (EngineHost.CurrentScene == "Intro" && (sizes.Count == 0 || sizes[^1] != bar.size))
            {
                sizes.Add(bar.size);
                shown = logo.color.a;
            }
            return EngineHost.CurrentScene == "Main";
        }));
        Assert.Equal(new[] { 0f, 0.3f, 0.6f }, sizes.GetRange(1, 3).ToArray());
        Assert.True(shown > 0.95f);
        // Main's mainEvents.Instance is checked only after one more frame has run.
        EngineHost.Step();
        Assert.NotNull(mainEvents.Instance);

        Game.Boot();
        EngineHost.Step();
        // Reads FadeIn's private OnFadeFinish delegate on Splash and calls it with FadeOut, to
        // check that the end of the fade alone switches to Main.
        var fade = (FadeIn.FadeFinish)typeof(FadeIn).GetField("OnFadeFinish", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Find<FadeIn>("Splash"));
        fade(FadeType.FadeOut);
        Assert.Equal("Main", EngineHost.CurrentScene);
        Game.NoErrors();
    }

    [Fact]
    public void LoadingScreen()
    {
        Game.Boot();
        Text text = null;
        Scrollbar bar = null;
        // A Loading scene is built here so the test can hold its bar and text. Its target is Main.
        EngineHost.RegisterScene("Loading", () =>
        {
            var go = new GameObject("Loading");
            loadScene load = go.AddComponent<loadScene>();
            load.progressBar = bar = new GameObject("Bar").AddComponent<Scrollbar>();
            load.progressText = text = new GameObject("Text").AddComponent<Text>();
            load.LevelScene = OurScenes.Main;
        });
        EngineHost.LoadScene("Loading");
        var shown = new List<string>();
        Assert.True(Game.WaitFor(() =>
        {
            if (EngineHost.CurrentScene == "Loading")
                shown.Add(text.text + bar.size);
            return EngineHost.CurrentScene == "Main";
        }));
        // Every frame is recorded, with no check for changes, and each entry is the text followed
        // by the size. For example, "30 % 0.3" is the text "30 % " with a size of 0.3, and the
        // first "0" is an empty text with a size of 0.
        Assert.Equal(new[] { "0", "0 % 0", "30 % 0.3", "60 % 0.6" }, shown.ToArray());

        // With the static Level set, Loading goes to Intro instead of LevelScene. The next load,
        // with Level left alone, ends in Main, so Level is expected to apply to one load only.
        loadScene.Level = "Intro";
        EngineHost.LoadScene("Loading");
        Assert.True(Game.WaitFor(() => EngineHost.CurrentScene == "Intro", 20));
        EngineHost.LoadScene("Loading");
        Assert.True(Game.WaitFor(() => EngineHost.CurrentScene == "Main", 20));
        Game.NoErrors();
    }

    [Fact]
    public void MainMenuStartUp()
    {
        Game.Boot();
        EngineHost.LoadScene("Main");
        EngineHost.Step();
        // The menu stays closed until the camera's showMenu event arrives.
        Assert.False(Game.IsOpen("UIMenu"));
        Game.Run("send MainCamera Execute showMenu");
        Assert.True(Game.IsOpen("UIMenu") && Game.IsOpen("UICoinGem"));
        // Shown values are the stored values times 100: a stored Coin of 5 is shown as 500, and a
        // stored Gem of 0.4 as 40.
        Assert.Equal("500", Text("txtCoin"));
        Assert.Equal("40", Text("txtGem"));
        Assert.Equal(5, Stored().Coin, 6);
        Assert.Equal(0.4, Stored().Gem, 6);
        AudioSource music = Game.Find<AudioSource>("mainEvents");
        Assert.True(music.isPlaying && music.loop && music.clip.name == "MenuMusic");
        Assert.True(Game.Find<Toggle>("tglSound").isOn);

        // Turning sound off survives a restart and sets the mixer's Volume to -80.
        Game.Run("toggle tglSound");
        Game.Restart();
        Assert.False(Game.Find<Toggle>("tglSound").isOn);
        float volume;
        Assert.True(mainEvents.Instance.MasterGroup.GetFloat("Volume", out volume) && volume == -80);
        Assert.False(Game.IsOpen("SetRate"));
        // Boot's load of Main and the Restart above are starts 1 and 2. The rate window opens only
        // on starts that divide by 3, here starts 3 and 6.
        for (int start = 3; start <= 6; start++)
        {
            Game.Restart();
            Assert.Equal(start % 3 == 0, Game.IsOpen("SetRate"));
        }
        EngineHost.LoadScene("Main");
        // A second toggle is added to SoundControls; switching the first one on must switch the
        // second on too and set Volume back to 0.
        Toggle second = new GameObject("tglSound2").AddComponent<Toggle>();
        mainEvents me = Game.Find<mainEvents>("mainEvents");
        me.SoundControls = new[] { me.SoundControls[0], second };
        EngineHost.Step();
        Game.Run("send MainCamera Execute showMenu");
        Game.Run("toggle tglSound");
        Assert.True(Game.Find<Toggle>("tglSound").isOn && second.isOn);
        Assert.True(mainEvents.Instance.MasterGroup.GetFloat("Volume", out volume) && volume == 0);
        Game.NoErrors();
    }

    [Fact]
    public void Awards()
    {
        Game.Boot();
        // The award saved on the device shows as soon as Main loads: 40 gems plus 50 gives 90. The
        // server's award comes only after showMenu (90 plus 100 gives 190), and the restart checks
        // that it is not given twice.
        new Award { ID = 7, Amount = 50, Desc = "Gift" }.Save();
        Game.Server.GiveAward(9, 100, "هدیه سرور");
        EngineHost.LoadScene("Main");
        EngineHost.Step();
        Assert.True(Game.IsOpen("MSGBox"));
        Assert.Contains("50", Text("txtShow"));
        Assert.Contains("Gift", Text("txtShow"));
        Assert.Equal("90", Text("txtGem"));
        Game.Run("send MainCamera Execute showMenu");
        Assert.True(Game.WaitFor(() => Text("txtGem") == "190"));
        Assert.Contains("100", Text("txtShow"));
        // The expected Persian text goes through the same Fa.faConvert call before it is compared.
        Assert.Contains(Fa.faConvert("هدیه سرور"), Text("txtShow"));
        Game.Settle();
        Game.Restart();
        Assert.Equal("190", Text("txtGem"));
        Game.NoErrors();
    }

    [Fact]
    public void ScoreUploadAndNextRecord()
    {
        Game.Menu();
        // Another device uploads a profile and a score, so its 900 is the next record above the
        // local best.
        Post("rival", "رضا;", "Profile");
        Post("rival", "10;900;900", "InsertScore");
        new History { BestScore = 50, BestMeter = 300, TotalMeter = 1000 }.Save();
        Game.Restart();
        var h = new History();
        h.Reload();
        // After the restart, the local History is marked as sent to the server.
        Assert.True(h.SaveInServer);
        Assert.True(Game.WaitFor(() => mainEvents.Instance.NextMeter == 900));
        Assert.True(Game.IsOpen("NextRecordMeter"));
        Assert.Equal("900", Text("txtNextMeter"));
        Assert.Equal(Fa.faConvert("رکورد بالاتر: رضا"), Text("txtNextMeterCaption"));

        Game.StartRun();
        Game.Run("seconds 1");
        Assert.True(Game.IsOpen("NextRecordMeterInPlay"));
        // The in-play counter is 900 minus the rounded meters run so far. A value below 890 means
        // more than 10 meters were run in one second.
        Assert.Equal((900 - (int)Math.Round(EnvironmentGenerator.Instance.Meters)).ToString(), Text("txtNextMeterInPlay"));
        Assert.True(int.Parse(Text("txtNextMeterInPlay")) < 890);
        Game.NoErrors();
    }

    [Fact]
    public void GemPurchaseHistorySent()
    {
        Game.Boot();
        // A purchase not yet sent is uploaded at the next start. A failed upload to Closed marks
        // it unsent again but keeps its History.
        new HistoryBuy { History = "JRPack01|80|t1||", SendToServer = false }.Save();
        Game.Restart();
        Assert.True(Game.WaitFor(() => Bought().SendToServer));
        SaveInServer.Instance.SiteAddress = Closed;
        SaveInServer.Instance.SaveBuyGem();
        Assert.True(Game.WaitFor(() => !Bought().SendToServer));
        Assert.Equal("JRPack01|80|t1||", Bought().History);
        Game.NoErrors();
    }

    [Fact]
    public void Leaderboards()
    {
        Game.Menu();
        // Twelve devices post scores of 100 to 1200, and this device posts 650. That puts this
        // device seventh in the top ten (1200 down to 700 are six rows above it) and third in its
        // own grid.
        for (int i = 1; i <= 12; i++)
            Post("p" + i, i * 100 + ";" + i * 10 + ";" + i * 1000, "InsertScore");
        Post(SystemInfo.deviceUniqueIdentifier, "650;65;6500", "InsertScore");
        GridView top = Game.Find<GridView>("GVScore"), mine = Game.Find<GridView>("GVCurrentUserScore");
        // Cleared first, so the assertion below proves the grid set a caption itself.
        top.FetchCaption = null;
        Game.Run("click btnScore");
        Assert.True(Game.IsOpen("Score"));
        Assert.True(Game.WaitFor(() => top.CountRecords == 10 && mine.CountRecords == 5));
        Assert.Equal(Fa.faConvert("دریافت اطلاعات"), top.FetchCaption.text);
        Assert.Equal(new[] { 7 }, Highlighted(top));
        Assert.Equal(new[] { 3 }, Highlighted(mine));
        // Child 1 is the first data row, holding the highest score, 1200.
        Assert.Equal("1200", top.ScrollContent.transform.GetChild(1).GetComponent<rowControl>().texts[2].text);
        Assert.True(top.FetchRecordsButton.gameObject.activeSelf);
        Assert.False(top.MessagePanel.activeSelf);

        Game.Run("click btnFetchScore");
        // Fetching more shows all 13 rows, and the fetch button hides.
        Assert.True(Game.WaitFor(() => top.CountRecords == 13));
        Assert.False(top.FetchRecordsButton.gameObject.activeSelf);

        // Switching to best meter clears both score grids. Meters run from 10 to 120 against this
        // device's 65, so this device is again the seventh row.
        Game.Run("toggle tglBestMeter");
        Assert.True(top.CountRecords == 0 && mine.CountRecords == 0);
        Assert.True(Game.WaitFor(() => Game.Find<GridView>("GVBestMeter").CountRecords == 10));
        Assert.Equal(new[] { 7 }, Highlighted(Game.Find<GridView>("GVBestMeter")));
        Assert.Equal(0, top.CountRecords);
        Assert.True(top.FetchRecordsButton.gameObject.activeSelf);
        Game.NoErrors();
    }

    /// <summary>
    /// Checks children from index 1, skipping child 0, and returns the positions whose Image is
    /// yellow.
    /// </summary>
    static int[] Highlighted(GridView grid)
    {
        var rows = new List<int>();
        for (int i = 1; i < grid.ScrollContent.transform.childCount; i++)
            if (grid.ScrollContent.transform.GetChild(i).GetComponent<Image>().color.Equals(Color.yellow))
                rows.Add(i);
        return rows.ToArray();
    }

    /// <summary>A wrong site password is refused: the leaderboard's waiting message goes and no rows come.</summary>
    [Fact]
    public void WrongSitePasswordShowsNoRecords()
    {
        Game.Menu();
        // PassForSite is static, so the finally block puts it back for later tests.
        string pass = SaveInServer.PassForSite;
        SaveInServer.PassForSite = "wrong";
        try
        {
            GridView top = Game.Find<GridView>("GVScore");
            Game.Run("click btnScore");
            Assert.True(top.MessagePanel.activeSelf);
            Assert.True(Game.WaitFor(() => !top.MessagePanel.activeSelf && !Game.Find<GridView>("GVCurrentUserScore").MessagePanel.activeSelf));
            Game.Settle();
            Assert.Equal(0, top.CountRecords);
        }
        finally
        {
            SaveInServer.PassForSite = pass;
        }
    }

    [Fact]
    public void GemsToCoins()
    {
        Game.Menu();
        // A stored Gem of 3 shows as 300. The first exchange spends 100 shown gems for 7,000
        // coins: 500 plus 7,000 gives 7,500. The third exchange costs more than the 200 left, so
        // LowGem opens and nothing changes.
        PublicDataControl.PDC.Gem = 3;
        Game.Run("click btnCoinShop");
        Game.Run("click btnGem2Coin1");
        Assert.Equal("200", Text("txtGem"));
        Assert.Equal("7,500", Text("txtCoin"));
        Assert.True(Game.IsOpen("MSGBox"));
        Assert.Contains("7,000", Text("txtShow"));
        Game.Run("click btnAction");
        Assert.False(Game.IsOpen("MSGBox"));
        Game.Run("click btnGem2Coin3");
        Assert.True(Game.IsOpen("LowGem"));
        Assert.Equal("200", Text("txtGem"));

        Relaunch();
        Assert.Equal("200", Text("txtGem"));
        Assert.Equal("7,500", Text("txtCoin"));
        Game.NoErrors();
    }

    [Fact]
    public void BuyGemPacks()
    {
        Game.Menu();
        Game.Run("click btnGemShop");
        Game.Run("click btnBuyGem1");
        // With Paid false the purchase adds nothing and records nothing.
        Assert.Equal("40", Text("txtGem"));
        Assert.Equal("", Bought().History);

        SoomlaStore.Paid = true;
        Game.Run("click btnBuyGem2");
        Assert.Equal("240", Text("txtGem"));
        Assert.Equal(2.4, Stored().Gem, 6);
        Assert.True(Game.IsOpen("MSGBox"));
        Assert.Contains("200", Text("txtShow"));
        // The saved History starts with pack, amount and purchase token, separated by '|'.
        string[] bought = Bought().History.Split('|');
        Assert.Equal(new[] { "JRPack02", "200" }, bought[..2]);
        Assert.True(Game.WaitFor(() => Bought().SendToServer));

        // Calls the private static OnMarketPurchase again with the same token; the gems stay at
        // 240, so a repeated token is not credited twice.
        var purchase = (Action<PurchasableVirtualItem, string, Dictionary<string, string>>)typeof(StoreEvents).GetField("OnMarketPurchase", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        purchase(StoreImplementation.PACK002Gem, "", new Dictionary<string, string> { ["purchaseToken"] = bought[2] });
        Assert.Equal("240", Text("txtGem"));
        Game.NoErrors();
    }

    [Fact]
    public void RatePrompt()
    {
        // Menu counts as start 1, and two restarts reach start 3, when the rate window opens.
        Game.Menu();
        Game.Restart();
        Game.Restart();
        Assert.True(Game.IsOpen("SetRate"));
        Game.Run("click btnComment");
        Assert.False(Game.IsOpen("SetRate"));
        Assert.Contains("OpenURL: bazaar://details?id=com.example.runner", Game.Printed);
        var rate = new RateInfo();
        rate.Reload();
        Assert.True(rate.Rated);
        Assert.True(Stored().setComment);
        // Once rated, the window stays closed through later starts, including starts 6 and 9.
        for (int i = 0; i < 6; i++)
        {
            Game.Restart();
            Assert.False(Game.IsOpen("SetRate"));
        }
        Game.NoErrors();
    }

    [Fact]
    public void CurrencyHeader()
    {
        Game.Menu();
        Game.Run("click btnCoinShop");
        Assert.True(Game.IsOpen("Coin"));
        Game.Run("click btnBack");
        Assert.False(Game.IsOpen("Coin"));
        Game.Run("click btnGemShop");
        Assert.True(Game.IsOpen("Gem"));
        Game.Run("click btnBack");
        Assert.False(Game.IsOpen("Gem"));

        Game.Run("click btnShowRides");
        Game.Run("send MainCamera Execute showRides");
        // From the rides list, the third ride costs more than the 500 coins on hand, so LowCoin
        // opens; its button leads to the coin shop.
        Game.Run("click btnNextRide");
        Game.Run("click btnNextRide");
        Game.Run("click btnBuy");
        Assert.True(Game.IsOpen("LowCoin"));
        Game.Run("click btnGotoCoin");
        Assert.False(Game.IsOpen("LowCoin"));
        Assert.True(Game.IsOpen("Coin"));
        Game.Run("click btnBack");
        Assert.False(Game.IsOpen("Coin"));

        // After Refresh, the header shows the stored Coin times 100: 2.5 gives 250.
        PublicDataControl.PDC.Coin = 2.5;
        ShowCG.Instance.Refresh();
        Assert.Equal("250", Text("txtCoin"));
        Game.NoErrors();
    }

    /// <summary>As the code does: Profile.SendToServer is false after the server took it and true after an error.</summary>
    [Fact]
    public void OtherServerCalls()
    {
        Game.Boot();
        EngineHost.LoadScene("Main");
        SaveInServer server = SaveInServer.Instance;
        bool started = false;
        // |= keeps the flag true once any NextMeter answer has arrived.
        server.OnDonePublicData += (e, a, r) => started |= a == "NextMeter";
        // The game's own start-up requests are answered before the other devices' posts below.
        Assert.True(Game.WaitFor(() => started));
        var done = new List<bool>();
        // done gathers the results of profile uploads and connection checks in the order they
        // arrive, so done[0] to done[3] match the four calls below.
        server.OnDoneUploadProfile += e => done.Add(e.Success);
        server.OnDoneCheck += ok => done.Add(ok);
        new Profile { UserName = "علی", Email = "a@b.c" }.Save();
        server.SaveProfileOnServer();
        Assert.True(Game.WaitFor(() => done.Count == 1) && done[0]);
        var profile = new Profile();
        profile.Relaod();
        Assert.False(profile.SendToServer);

        Post("low", "0;-1;0", "InsertScore");
        // The reply is compared with the encrypted form of the expected text.
        Assert.Equal((true, "NextMeter", Encryptor.Encrypt("0;علی")), Post("low", "", "NextMeter"));

        // The check against Closed fails; the check against the real server is only counted here,
        // and its result is asserted at the end.
        server.CheckInternetConnection(Closed);
        Assert.True(Game.WaitFor(() => done.Count == 2) && !done[1]);
        server.CheckInternetConnection(server.SiteAddress);
        Assert.True(Game.WaitFor(() => done.Count == 3));

        // A failed upload leaves the profile marked for sending, and a post to Closed returns
        // failure with an empty reply.
        server.SiteAddress = Closed;
        server.SaveProfileOnServer();
        Assert.True(Game.WaitFor(() => done.Count == 4) && !done[3]);
        profile.Relaod();
        Assert.True(profile.SendToServer);
        Assert.Equal((false, "Profile", ""), Post("low", "x", "Profile"));
        Assert.True(done[2]);
        Game.NoErrors();
    }
}
