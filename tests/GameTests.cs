/*
 * Drives the game only through Host.Do commands, then checks the returned status text, positions,
 * PlayerPrefs and the captured console output. The constructor runs once per test, capturing the
 * console and calling Host.Start, so every test begins from a freshly built level 0 at time scale
 * 1. Other static state carries over between tests: the game clock keeps counting, one prefs file
 * serves the whole run, and payAnswer stays as a test leaves it. So tests that depend on TopScore
 * or on coins read or set them first.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/design.md, then the rules they rest on, driven through the levels that example/ builds.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Runs once before the first test, so every test and the child process in SavedValues share
    /// one temporary prefs file; the child inherits this environment variable.
    /// </summary>
    static GameTests() { Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName()); }

    public GameTests()
    {
        // Everything the game writes to the console, such as the pay stub's line and Debug.Log
        // output, lands in log for the assertions.
        Console.SetOut(log);
        Host.Start();
    }

    static string Do(string line) { return Host.Do(line); }
    static GameObject Find(string name) { return GameObject.Find(name); }
    static Vector3 At(string name) { return Find(name).transform.localPosition; }
    /// <summary>
    /// Drags the slider from its own place to x 400, which is far enough to start level 1; a drag
    /// to x 0 is not, as the first test shows.
    /// </summary>
    static string Play() { return Do("drag Slider -300 -400 400 -400"); }

    static void WaitForGameOver()
    {
        // Waits up to 120 game seconds, one per command; Find sees GameOver only once it is
        // active.
        for (int s = 0; s < 120 && Find("GameOver") == null; s++) Do("wait 1");
        Assert.NotNull(Find("GameOver"));
    }

    [Fact]
    public void StartScreen_BlinksScalesAndStartsOnlyAtTheMark()
    {
        float alpha = Find("Endwei").GetComponent<Image>().alpha;
        Do("wait 0.4");
        // 0.4 s is 24 frames, enough for the blink to flip the alpha.
        Assert.Equal(1 - alpha, Find("Endwei").GetComponent<Image>().alpha);
        Do("enter Slider");
        Assert.Equal(1f, Find("Slider").transform.localScale.x);
        Do("exit Slider");
        Assert.Equal(1.2f, Find("Slider").transform.localScale.x);

        Assert.StartsWith("level 0", Do("drag Slider -300 -400 0 -400"));
        Assert.Equal(new Vector3(-300, -400, 0), At("Slider"));

        // Zeroed here only to check that starting the game sets the scale back to 1.
        Time.timeScale = 0;
        Assert.Contains("level 1\nScore: 0\nJinbi: ", Play());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Moving_KeysAndSwipesJumpOneCellAndScore()
    {
        Play();
        Do("key right");
        Assert.Equal(new Vector3(257, 90, 0), At("Hero"));
        Assert.Equal(new Vector3(260, 40, 0), At("Bowen"));
        string[] swipes = { "-200 30", "-30 200", "-30 -200", "-200 -30", "200 30", "30 200", "30 -200", "200 -30" };
        // Each swipe moves one cell along its longer axis. From (257, 90) after key right, -200 30
        // goes left to -10, -30 200 goes up to 361, and so on back to 257; with the key that makes
        // nine moves, so Score 9.
        float[] xs = { -10, -10, -10, -277, -10, -10, -10, 257 }, ys = { 90, 361, 90, 90, 90, 361, 90, 90 };
        for (int i = 0; i < 8; i++)
        {
            Do("drag Board 0 0 " + swipes[i]);
            Assert.Equal(new Vector3(xs[i], ys[i], 0), At("Hero"));
        }
        Assert.Contains("Score: 9", Do("wait 0.02"));
    }

    [Fact]
    public void Moving_AtTheEdgesNothingMovesOrScores()
    {
        Play();
        // From the centre: up moves, the second up is at the top edge, left moves, the second left
        // is blocked, down twice, the third down is blocked, right twice, the third right is
        // blocked. Six moves end at the bottom right and give Score 6.
        foreach (string key in new[] { "up", "up", "left", "left", "down", "down", "down", "right", "right", "right" }) Do("key " + key);
        Assert.Equal(new Vector3(257, -181, 0), At("Hero"));
        Assert.Contains("Score: 6", Do("wait 0.02"));
    }

    [Fact]
    public void Coins_ShowEverySevenSecondsAndSteppingOnOneAddsIt()
    {
        Play();
        int life = PlayerPrefs.GetInt("life");
        // A coin appears at 7 s, not before.
        Do("wait 6.9");
        Assert.Null(Find("Jin"));
        Do("wait 0.1");
        GameObject jin = Find("Jin");
        if (jin != null)
        {
            // Reads the cell index from the name: Cell5 gives column 2 (key right) and row 1 (no
            // vertical move). A coin in the centre cell needs no move, since the hero starts
            // there.
            int cell = int.Parse(jin.transform.parent.gameObject.name.Substring(4));
            Do(cell % 3 == 0 ? "key left" : cell % 3 == 2 ? "key right" : "wait 0");
            Do(cell / 3 == 0 ? "key up" : cell / 3 == 2 ? "key down" : "wait 0");
            Do("wait 0.02");
        }
        Assert.Equal(life + 1, PlayerPrefs.GetInt("life"));
        Assert.NotNull(Find("Get"));
        // The Get marker under the hero shows after a pickup and is hidden again within 2 s.
        Do("wait 2");
        Assert.Null(Find("Get"));
        Do("wait 5");
        // Seven seconds after the first coin, a second coin is either showing or already counted.
        Assert.True(Find("Jin") != null || PlayerPrefs.GetInt("life") == life + 2);
    }

    [Fact]
    public void LilyPads_LaunchEverySecondThenFasterDriftAndGoBackToThePool()
    {
        Play();
        Transform pool = Find("Hehua").transform;
        Assert.Equal(16, pool.children.Count);
        Func<int> launched = () => pool.children.FindAll(t => t.gameObject.activeSelf).Count;
        Transform pad = pool.children.Find(t => t.gameObject.activeSelf);
        Vector3 start = pad.localPosition;
        Do("wait 5.5");
        Assert.Equal(6, launched());
        // A pad that was out at the start has drifted 5.5 × 25 = 137.5 units, give or take 1.
        Assert.Equal(5.5 * 25, Vector3.Distance(start, pad.localPosition), 1.0);
        Do("wait 6.75");
        // By 12.25 s, 14 pads are out, more than one a second, so the launches speed up.
        Assert.Equal(14, launched());

        // Reviving whenever a pad reaches the hero, follow one that passes by until it is launched again.
        PlayerPrefs.SetInt("life", 99);
        pad = pool.children.Find(t => t.gameObject.activeSelf && t.localPosition.x != -10 && t.localPosition.y != 40);
        Image image = pad.GetComponent<Image>();
        bool faded = false;
        // Up to 1200 steps of 0.1 s. Each step clicks Fuhuo, which revives if the game has ended;
        // otherwise Find sees no active Fuhuo and the click does nothing. The loop stops once the
        // pad has faded out and is back, launched again, at full alpha.
        for (int s = 0; s < 1200 && !(faded && pad.gameObject.activeSelf && image.alpha == 1); s++)
        {
            Do("wait 0.1");
            Do("click Fuhuo");
            faded |= image.alpha == 0;
        }
        Assert.True(faded && pad.gameObject.activeSelf);
        // A relaunched pad starts at least 620 units out along one axis.
        Assert.True(Math.Abs(pad.localPosition.x) >= 620 || Math.Abs(pad.localPosition.y) >= 620);
    }

    [Fact]
    public void GameOver_StopsTimeKeepsTheTopScoreAndCountsDownToTheFinalPanel()
    {
        // Zeroed so that the one move below makes Top 1.
        PlayerPrefs.SetInt("TopScore", 0);
        Play();
        Do("key right");
        WaitForGameOver();
        Assert.Equal(0f, Time.timeScale);
        // Four coins are one short of a revive, so clicking Fuhuo keeps both the coins and the
        // GameOver panel, which shows the score and the top score.
        PlayerPrefs.SetInt("life", 4);
        Assert.Contains("Temp: 1\nTop: 1", Do("click Fuhuo"));
        Assert.Equal(4, PlayerPrefs.GetInt("life"));
        Assert.NotNull(Find("GameOver"));
        // After 2 s the countdown has given way to Over2, and Fuhuo is hidden.
        Do("wait 2");
        Assert.NotNull(Find("Over2"));
        Assert.Null(Find("Fuhuo"));
        Assert.StartsWith("level 0", Do("click Restart"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameOver_ReviveTakesFiveCoinsAndTheGameGoesOn()
    {
        Play();
        WaitForGameOver();
        // With exactly five coins, the revive spends them all and time runs again.
        PlayerPrefs.SetInt("life", 5);
        Do("click Fuhuo");
        Assert.Null(Find("GameOver"));
        Assert.Equal(0, PlayerPrefs.GetInt("life"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Shop_PopsUpHighlightsBuysUnpaidAndCloses()
    {
        int life = PlayerPrefs.GetInt("life");
        Do("click ShopOpen");
        Assert.True(Find("ShopList").transform.localScale.x < 1);
        Do("wait 1");
        Assert.Equal(new Vector3(1, 1, 1), Find("ShopList").transform.localScale);
        Do("enter Two");
        Assert.Equal(Color.white, Find("Two").GetComponent<Image>().color);
        Do("exit Two");
        Assert.Equal(Color.clear, Find("Two").GetComponent<Image>().color);
        Do("click Two");
        // With payAnswer at 0, the pay stub's line is logged but no coins are added.
        Assert.Contains("BuyDaoju 2: 您确定支付2元购买22个金币吗 -> 0", log.ToString());
        Assert.Equal(life, PlayerPrefs.GetInt("life"));
        Do("click fanhui");
        Assert.Null(Find("ShopList"));
    }

    [Fact]
    public void Shop_PaidPacksAddTheirCoins()
    {
        Do("click ShopOpen");
        Do("wait 0.1");
        // Makes the pay stub answer paid; it is set back at the end for the tests after this one.
        AndroidJavaObject.payAnswer = "1";
        string[] packs = { "One", "Two", "Three", "Four", "Five" };
        // The coins each pack adds when paid, in pack order.
        int[] coins = { 1, 22, 46, 70, 99 };
        for (int i = 0; i < 5; i++)
        {
            int life = PlayerPrefs.GetInt("life");
            Do("click " + packs[i]);
            Assert.Equal(life + coins[i], PlayerPrefs.GetInt("life"));
        }
        AndroidJavaObject.payAnswer = "0";
    }

    [Fact]
    public void SpriteAni_CyclesTheHerosSpritesThreeASecond()
    {
        Play();
        string sprite = Find("Hero").GetComponent<Image>().sprite.name;
        // 0.34 s rounds to 20 frames, a third of a second at 60 frames a second, so the sprite has
        // changed.
        Do("wait 0.34");
        Assert.NotEqual(sprite, Find("Hero").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Bowen_LogsItsPositionWhenItFirstShows()
    {
        Play();
        Do("key right");
        Do("key left");
        Do("key right");
        Do("wait 0.1");
        // Bowen is shown at (260, 40) twice, yet exactly one console line holds that position.
        Assert.Single(log.ToString().Split('\n'), l => l == "(260.0, 40.0, 0.0)");
    }

    [Fact]
    public void SavedValues_AreThereWhenTheProgramStartsAgain()
    {
        PlayerPrefs.SetInt("TopScore", 0);
        Play();
        // Up and left reach the top left corner for a score of 2, which becomes the top score.
        Do("key up");
        Do("key left");
        WaitForGameOver();
        int life = PlayerPrefs.GetInt("life");

        // Runs the built host as a new process. It reads the same prefs file, so it must see the
        // coins and top score saved above.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"");
        start.RedirectStandardInput = start.RedirectStandardOutput = true;
        using (Process game = Process.Start(start))
        {
            // Starts the game, lets 120 s pass so the game ends with no move, then quits.
            game.StandardInput.Write("drag Slider -300 -400 400 -400\nwait 120\nquit\n");
            string output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            Assert.Contains("level 1\nScore: 0\nJinbi: " + life + "\n", output);
            // The last status has the new game's score of 0 and the top score of 2 kept from the
            // run above.
            Assert.EndsWith("Temp: 0\nTop: 2\n", output);
        }
    }
}
