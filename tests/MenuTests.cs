/*
 * Drives the Login and index scenes through the Engine and Host helpers and checks PlayerPrefs, UI
 * text, image colours and the stub services (Facebook, scoreboard, ads, store). PlayerPrefs carry
 * over between scene loads within one test, which is how the lives, ads and purchase tests see
 * saved state again. Leaderboard tests run in a fixed order: sign in with FacebookToMenu so the
 * menu exists, write scores with Save, then reload the menu with VisitMenu so it fetches them, and
 * finally read the rows with Rows.
 */
using System;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The login screen and the menu, from the example's scenes.
/// </summary>
public class MenuTests : TestBase
{
    /// <summary>
    /// Seventeen characters long; the score-saving theory relies on this being longer than ten,
    /// against the ten-character "1015432198".
    /// </summary>
    const string Id = "10154321987654321";
    /// <summary>
    /// Colour of the selected leaderboard tab button, in the format Colour returns.
    /// </summary>
    const string Pressed = "RGBA(151, 222, 27, 255)";
    /// <summary>
    /// Background colour of the leaderboard row that belongs to the signed-in player.
    /// </summary>
    const string OwnRow = "RGBA(130, 247, 138, 255)";
    /// <summary>
    /// Colour of a life icon that is still available; used icons differ from it.
    /// </summary>
    const string Lit = "RGBA(255, 255, 255, 255)";

    /// <summary>
    /// Each of these looks its script up again on every call, so it still works after a scene
    /// reload has replaced the object.
    /// </summary>
    static FBscript Login() { return Host.Script<FBscript>("FacebookManager"); }
    static BackendManager Backend() { return Host.Script<BackendManager>("BackendManager"); }
    /// <summary>
    /// The lives script sits on the same object as BackendManager.
    /// </summary>
    static LifeManager Lives() { return Host.Script<LifeManager>("BackendManager"); }
    /// <summary>
    /// Casting to Color32 gives 0-255 byte channels, so the result can be compared with the
    /// RGBA(...) string constants.
    /// </summary>
    static string Colour(GameObject go) { return ((Color32)go.GetComponent<Image>().color).ToString(); }
    static bool CreditBarShown() { return Engine.Find("CreditBar").activeSelf; }
    /// <summary>
    /// Local-time seconds since 2000-01-01; the lives tests store StartTime on this scale, offset
    /// by a given number of seconds.
    /// </summary>
    static int Now() { return (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds; }

    /// <summary>
    /// The stub user "Işıl" appears in the menu as "Isil". The optional id lets the save test sign
    /// in with a short ID.
    /// </summary>
    static void FacebookToMenu(string id = Id)
    {
        // After this call the stub session is signed in, unless a test passes false as a third
        // argument.
        FB.SetUser("Işıl", id);
        Engine.LoadScene("Login");
        Engine.Run(2f);
        // Runs only after 2 s, once the Login scene's loading overlay has finished.
        Login().FBlogin2();
        Engine.Run(1.5f);
    }

    /// <summary>
    /// Loads index again so its scripts run once more: the leaderboard fetch, the ad counter and
    /// the lives restore.
    /// </summary>
    static void VisitMenu()
    {
        SceneManager.LoadScene("index");
        Engine.Run(1.5f);
    }

    /// <summary>Another client's saved score (the menu must be open).</summary>
    static void Save(string user, double score)
    {
        new ScoreBoardService().SaveUserScore(Backend().GameName, user, score, new setNewScore());
    }

    /// <summary>
    /// Each row is name, a space, then score; an empty row therefore reads " ", e.g. { "Isil 20", "
    /// " }.
    /// </summary>
    static string[] Rows(int count)
    {
        BackendManager b = Backend();
        return Enumerable.Range(0, count).Select(i => Host.Text(b.GlobalNameList[i]) + " " + Host.Text(b.GlobalScoreList[i])).ToArray();
    }

    [Fact]
    public void LaunchSetsUpTheDeviceResetsTheSessionAndShowsTheLoginScreen()
    {
        // Each of these values differs from what the Login scene sets, so every assertion below
        // shows the scene overwrote it.
        Application.targetFrameRate = -1;
        Application.runInBackground = false;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        PlayerPrefs.SetInt("adsCounter", 3);
        PlayerPrefs.SetInt("firstPlay", 2);
        PlayerPrefs.SetString("playerName", "Old");
        PlayerPrefs.SetString("_playerName", "Old");
        PlayerPrefs.SetString("playerID", Id);
        PlayerPrefs.SetString("Language", "English");

        Engine.LoadScene("Login");
        Engine.Step();

        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(Application.runInBackground);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(0, PlayerPrefs.GetInt("adsCounter"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstPlay"));
        // The joined string is empty only if all three saved values were cleared.
        Assert.Equal("", PlayerPrefs.GetString("playerName") + PlayerPrefs.GetString("_playerName") + PlayerPrefs.GetString("playerID"));
        Assert.True(Login().bgLoading.activeSelf);
        Assert.Equal("Game is Loading", Host.Text(Login().bgLoadingText1));
        Assert.Equal("Please Wait...", Host.Text(Login().bgLoadingText2));
        Assert.Equal("Login", Host.Script<LanguageManager>("LanguageManager").BtnLoginText.text);
        Assert.Equal("Login With Facebook", Host.Script<LanguageManager>("LanguageManager").BtnFbText.text);

        // The overlay hides only after this extra time has passed, not on the first frame.
        Engine.Run(1.5f);
        Assert.False(Login().bgLoading.activeSelf);
    }

    // A stored language is kept, anything else becomes English; with none stored the system's is used.
    [Theory]
    [InlineData("Turkish", SystemLanguage.English, "Turkish")]
    [InlineData("English", SystemLanguage.Turkish, "English")]
    [InlineData("German", SystemLanguage.English, "English")]
    [InlineData("", SystemLanguage.Turkish, "Turkish")]
    public void LoginLanguageFollowsTheStoredOrSystemLanguage(string stored, SystemLanguage system, string shown)
    {
        // The system language is swapped inside try/finally so later tests see the real value even
        // if loading the scene throws.
        SystemLanguage before = Application.systemLanguage;
        try
        {
            Application.systemLanguage = system;
            // In the "" case no Language is stored, so the system language decides; "German" shows
            // that an unknown stored value becomes English.
            if (stored != "") PlayerPrefs.SetString("Language", stored);
            Engine.LoadScene("Login");
            Engine.Step();
        }
        finally
        {
            Application.systemLanguage = before;
        }

        bool turkish = shown == "Turkish";
        Assert.Equal(shown, PlayerPrefs.GetString("Language"));
        Assert.Equal(turkish ? "Giriş Yap" : "Login", Host.Script<LanguageManager>("LanguageManager").BtnLoginText.text);
        Assert.Equal(turkish ? "Oyun Hazırlanıyor" : "Game is Loading", Host.Text(Login().bgLoadingText1));
    }

    [Fact]
    public void NicknameSignInMapsTurkishLettersStoresTheNameAndOpensTheMenu()
    {
        // The leading and trailing spaces are trimmed and the Turkish capitals are mapped: "  İşıl
        // Ğağ Şen " becomes "Isil Gag Sen".
        Host.ToMenu("  İşıl Ğağ Şen ");

        Assert.Equal("index", Engine.CurrentScene);
        Assert.Equal("Isil Gag Sen", PlayerPrefs.GetString("playerName"));
        Assert.Equal("Isil Gag Sen", PlayerPrefs.GetString("_playerName"));
    }

    // A blank nickname does nothing.
    [Fact]
    public void BlankNicknameDoesNothing()
    {
        Host.ToMenu("   ");

        Assert.Equal("Login", Engine.CurrentScene);
        Assert.Equal("", PlayerPrefs.GetString("playerName"));
        Assert.False(Login().bgLoading.activeSelf);
    }

    [Fact]
    public void FacebookSignInOpensTheMenuAndFillsTheName()
    {
        FacebookToMenu();

        Assert.Equal("index", Engine.CurrentScene);
        Assert.Equal("Isil", Host.Text(Host.Script<SettingsManager>("SettingsManager").txtPlayerName));
        Assert.Equal("Isil", PlayerPrefs.GetString("playerName"));
        Assert.Equal("Isil", PlayerPrefs.GetString("_playerName"));
        Assert.Equal(Id, PlayerPrefs.GetString("playerID"));
    }

    // Already signed in goes straight to the menu; otherwise the login button shows.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FacebookSessionDecidesTheFirstScreen(bool signedIn)
    {
        FB.SetUser("Işıl", Id, signedIn);
        Engine.LoadScene("Login");
        Engine.Run(2f);

        Assert.Equal(signedIn ? "index" : "Login", Engine.CurrentScene);
        if (signedIn) Assert.Equal("Isil", Host.Text(Host.Script<SettingsManager>("SettingsManager").txtPlayerName));
        else Assert.True(Login().btnFaceLogin.activeSelf);
    }

    // A sign-in error, or a sign-in cancelled without one, brings the button back.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FacebookErrorOrCancelBringsTheButtonBack(bool cancel)
    {
        if (cancel) FB.CancelNextLogin();
        Engine.LoadScene("Login");
        Engine.Run(2f);
        // Hides the button and shows the overlay first, so the assertions prove the failure path
        // reverses both.
        Login().btnFaceLogin.SetActive(false);
        Login().bgLoading.SetActive(true);

        Login().FBlogin2();
        Engine.Run(1f);

        Assert.True(Login().btnFaceLogin.activeSelf);
        Assert.False(Login().bgLoading.activeSelf);
        Assert.Equal("Login", Engine.CurrentScene);
    }

    // With no connection the overlay hides and nothing starts.
    [Fact]
    public void FacebookWithoutConnectionStartsNothing()
    {
        FB.SetUser("Işıl", Id);
        Engine.LoadScene("Login");
        Engine.Run(2f);

        // Unlike FBlogin2 used elsewhere, FBlogin here leaves the scene at Login.
        Login().FBlogin();
        Engine.Run(1f);

        Assert.False(Login().bgLoading.activeSelf);
        Assert.True(Login().btnFaceLogin.activeSelf);
        Assert.Equal("Login", Engine.CurrentScene);
    }

    [Fact]
    public void FrameTimeLabelIsSmoothed()
    {
        Engine.LoadScene("Login");
        Engine.Run(2f);
        Assert.Equal("33.3 ms (30 fps)", GUI.LastLabel);

        // A single 0.1 s frame after a steady 30 fps lifts the label only to 39.9 ms, not 100 ms,
        // so the label shows an average over frames rather than the last frame.
        Engine.Step(0.1f);
        Assert.Equal("39.9 ms (25 fps)", GUI.LastLabel);
    }

    [Fact]
    public void MenuLanguageButtonSwitchesTextsSpritesAndSoundLabels()
    {
        Host.ToMenu("Ali");
        GameLanguage language = Host.Script<GameLanguage>("GameLanguage");
        Assert.Equal("Play", language.txtStartGame.text);
        Assert.Equal("On", language.txtBgButton.text);

        // With BgMusic at 1 the music label reads "Kapalı" in Turkish and "Off" in English.
        PlayerPrefs.SetInt("BgMusic", 1);
        language.setLanguageToTurkish();
        Assert.Equal("Oynamaya Başla", language.txtStartGame.text);
        Assert.Equal("SIRALAMA", language.txtRank.text);
        Assert.Equal("Kapalı", language.txtBgButton.text);
        Assert.Equal("Açık", language.txtSoundEffect.text);
        Assert.Same(language.soonTr, language.soon.sprite);

        language.setLanguageToEnglish();
        Assert.Equal("Play", language.txtStartGame.text);
        Assert.Equal("Off", language.txtBgButton.text);
        Assert.Same(language.soonEng, language.soon.sprite);
    }

    [Fact]
    public void FiveLivesOnTheFirstGameAndOneUsedPerGame()
    {
        Host.ToMenu("Ali");
        Assert.Equal(5, PlayerPrefs.GetInt("LifeCount"));
        Assert.True(CreditBarShown());
        Assert.All(Lives().creditList, c => Assert.Equal(Lit, Colour(c)));
        Assert.Equal("", Lives().TimeRemaining.text);

        // Starting a game takes one life, and the 30-minute countdown starts; the regex allows for
        // a few seconds passing.
        Host.StartGame("Ayse", "Mehmet");

        Assert.Equal(4, PlayerPrefs.GetInt("LifeCount"));
        Assert.Equal(4, Lives().creditList.Count(c => Colour(c) == Lit));
        Assert.Matches(@"^\+ (30 : 00|29 : 5\d)$", Lives().TimeRemaining.text);
    }

    // The countdown, a life back after 30 minutes, every life back after two days away,
    // and a start time later than now (the clock set back) taken as that time a day earlier.
    [Theory]
    [InlineData(-65, 3, @"^\+ 28 : 5\d$")]
    [InlineData(-1801, 4, @"^\+ 29 : 5\d$")]
    [InlineData(-2 * 86400 - 600, 5, @"^$")]
    [InlineData(86400 - 500, 3, @"^\+ 21 : [34]\d$")]
    [InlineData(60, 5, @"^$")]
    public void LivesComeBackEveryThirtyMinutes(int startFromNow, int lives, string countdown)
    {
        // FirstGame is set so the first-game grant of 5 lives does not replace the stored 3. For
        // example, -65 means the countdown began 65 s ago, so 28 : 55 is left. -1801 passes one
        // 30-minute step, giving 4 lives and a fresh 29 : 5x. 86400 - 500 is in the future, so it
        // is read as 500 s ago, leaving 21 : 40. +60 is read as 86340 s ago, and the count is
        // capped at 5.
        PlayerPrefs.SetInt("FirstGame", 1);
        PlayerPrefs.SetInt("LifeCount", 3);
        PlayerPrefs.SetInt("StartTime", Now() + startFromNow);
        Host.ToMenu("Ali");

        Assert.Equal(lives, PlayerPrefs.GetInt("LifeCount"));
        Assert.Equal(lives, Lives().creditList.Count(c => Colour(c) == Lit));
        Assert.Matches(countdown, Lives().TimeRemaining.text);
    }

    // More than 5 lives (the full version) hides the credit bar.
    [Fact]
    public void MoreThanFiveLivesHidesTheCreditBar()
    {
        PlayerPrefs.SetInt("FirstGame", 1);
        // Any count above 5 hides the bar; a paid purchase sets more than 7.
        PlayerPrefs.SetInt("LifeCount", 6);
        Host.ToMenu("Ali");

        Assert.False(CreditBarShown());
        Assert.Equal("", Lives().TimeRemaining.text);
    }

    [Fact]
    public void LeaderboardsListSummedScoresHighestFirstWithTheOwnRowHighlighted()
    {
        FacebookToMenu();
        // Two saves under one key add up (10 + 5 = 15). The key is "name*id", but a row shows only
        // the name.
        Save("Ayse*10150000000000001", 10);
        Save("Ayse*10150000000000001", 5);
        Save("Mehmet*10150000000000002", 12);
        Save("Isil*" + Id, 20);
        VisitMenu();
        BackendManager b = Backend();
        string[] expected = { "Isil 20", "Ayse 15", "Mehmet 12", " " };

        Assert.Equal(expected, Rows(4));
        // Row 0 is highlighted because its id equals the signed-in Id, so the my-rank panel stays
        // hidden.
        Assert.Equal(OwnRow, Colour(b.GlobalRankList[0]));
        Assert.NotEqual(OwnRow, Colour(b.GlobalRankList[1]));
        Assert.False(b.myRankObject.activeSelf);
        Assert.False(b.LoadingAnim.activeSelf);
        // On opening the menu the daily tab shows as pressed.
        Assert.Equal(Pressed, Colour(b.DailyRank.gameObject));

        // All scores were saved just now, so every tab lists the same rows; only the pressed
        // colour moves to the tab that was hit.
        foreach ((Action press, Button button) in new (Action, Button)[] { (b.getRankList, b.GlobalRank), (b.getMonthlyRankList, b.MonthlyRank), (b.getDailyRankList, b.DailyRank) })
        {
            press();
            Assert.Equal(expected, Rows(4));
            Assert.Equal(new[] { button == b.GlobalRank, button == b.MonthlyRank, button == b.DailyRank },
                new[] { b.GlobalRank, b.MonthlyRank, b.DailyRank }.Select(x => Colour(x.gameObject) == Pressed));
        }
    }

    // A player outside the top 50 sees the "my rank" panel instead of a highlighted row.
    [Fact]
    public void PlayerOutsideTheTopFiftySeesTheMyRankPanel()
    {
        FacebookToMenu();
        // Fifty players scoring 100 to 149 push Isil's 20 down to 51st, past the 50 rows. The "00"
        // padding keeps each id the same length and unique.
        for (int i = 0; i < 50; i++) Save("P" + i + "*101500000000000" + i.ToString("00"), 100 + i);
        Save("Isil*" + Id, 20);
        VisitMenu();
        BackendManager b = Backend();

        Assert.Equal("P49 149", Rows(1)[0]);
        Assert.DoesNotContain(b.GlobalRankList, r => Colour(r) == OwnRow);
        Assert.True(b.myRankObject.activeSelf);
        Assert.Equal("51", Host.Text(b.myRank));
        Assert.Equal("20", Host.Text(b.myRankScore));
        Assert.Equal("Isil", Host.Text(b.myRankText));
    }

    // A failing leaderboard call only hides the loading animation.
    [Fact]
    public void FailingLeaderboardOnlyHidesTheLoadingAnimation()
    {
        FacebookToMenu();
        BackendManager b = Backend();

        // Nothing has been saved, so each request takes its failure path and the rows stay " ".
        foreach (Action press in new Action[] { b.getDailyRankList, b.getMonthlyRankList, b.getRankList })
        {
            press();
            Assert.False(b.LoadingAnim.activeSelf);
            Assert.False(b.myRankObject.activeSelf);
            Assert.Equal(" ", Rows(1)[0]);
        }
    }

    [Fact]
    public void SavedScoresAddUpAndAppearInTheLeaderboard()
    {
        FacebookToMenu();
        BackendManager b = Backend();

        // The two saves add up in getOldScore, 12 + 8 = 20, and form a single leaderboard row.
        b.setNewScore(12);
        b.setNewScore(8);
        b.getOldScore();
        b.getRankList();

        Assert.Equal(20, b.oldScore);
        Assert.Equal(new[] { "Isil 20", " " }, Rows(2));
        Assert.Equal(OwnRow, Colour(b.GlobalRankList[0]));
    }

    // The game's end saves only a positive score of a player whose ID is longer than 10 characters.
    [Theory]
    [InlineData(Id, 12, true)]
    [InlineData(Id, 0, false)]
    [InlineData("1015432198", 12, false)]
    public void GameEndSavesOnlyPositiveScoresOfFacebookPlayers(string id, int score, bool saved)
    {
        FacebookToMenu(id);
        Host.StartGame("Ayse", "Mehmet");

        // The score is set through the GameManager RPC, and DisconnectAllPlayersRPC then ends the
        // game, which triggers the save.
        Host.Rpc("GameManager", "setDrawerScore", "Isil", score);
        Host.Rpc("GameManager", "DisconnectAllPlayersRPC");
        Engine.Run(1f);
        Backend().getRankList();

        // An empty score cell means nothing was saved. This happens for a score of 0 or for the
        // ten-character ID.
        Assert.Equal(saved ? "12" : "", Host.Text(Backend().GlobalScoreList[0]));
    }

    [Fact]
    public void EveryFifthMenuVisitShowsTheVideoAd()
    {
        Host.ToMenu("Ali");
        // Index 0 is the first menu entry through ToMenu, so the ad appears on the 5th and 10th
        // entries, at indices 4 and 9.
        int[] shown = new int[10];
        shown[0] = Advertisement.Shown.Count;
        for (int visit = 1; visit < 10; visit++)
        {
            VisitMenu();
            shown[visit] = Advertisement.Shown.Count;
        }

        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1, 1, 2 }, shown);
        Assert.All(Advertisement.Shown, p => Assert.Equal("video", p));
    }

    [Fact]
    public void PaidPurchaseGivesTheFullVersionAndItIsFoundAgain()
    {
        Host.ToMenu("Ali");
        // Without this call the store answers unpaid, as the next test shows.
        UnityPurchasing.PayNextPurchaseForTest();

        Host.Script<BuyManager>("BuyManager").buyNoLife();
        Assert.True(PlayerPrefs.GetInt("LifeCount") > 7);
        Assert.False(CreditBarShown());

        // A fresh install on the same device: the purchase record gives it back.
        PlayerPrefs.DeleteAll();
        // DeleteAll has removed LifeCount, so the count above 7 here can only come from the
        // purchase record.
        VisitMenu();
        Assert.True(PlayerPrefs.GetInt("LifeCount") > 7);
        Assert.False(CreditBarShown());
    }

    // The store answers unpaid unless the test pays: nothing changes, now or on the next visit.
    [Fact]
    public void UnpaidPurchaseChangesNothing()
    {
        Host.ToMenu("Ali");

        Host.Script<BuyManager>("BuyManager").buyNoLife();
        Assert.Equal(5, PlayerPrefs.GetInt("LifeCount"));
        Assert.True(CreditBarShown());

        // Erasing FirstGame as well makes this visit grant the first-game 5 lives again, with the
        // credit bar shown.
        PlayerPrefs.DeleteAll();
        VisitMenu();
        Assert.Equal(5, PlayerPrefs.GetInt("LifeCount"));
        Assert.True(CreditBarShown());
    }

    // Restore is for Apple platforms only.
    [Fact]
    public void RestoreSaysItIsNotSupportedHere()
    {
        Host.ToMenu("Ali");
        // The engine log is redirected so the platform message can be read back.
        StringWriter log = new StringWriter();
        Engine.Log = log;

        Host.Script<IAPManager>("IAPManager").RestorePurchases();

        Assert.Contains("Not supported on this platform", log.ToString());
        // Restoring does not change the 5 lives from the first game.
        Assert.Equal(5, PlayerPrefs.GetInt("LifeCount"));
    }
}
