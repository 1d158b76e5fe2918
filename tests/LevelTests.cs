/*
 * Drives the level scene through the Play helpers and checks the game's rules against the shared
 * static GameContex values. The rules covered are the start labels and countdown, running out of
 * time, coins turning into lives, pipes and the flag pole leading to the win popup, the popup and
 * pause buttons, reset, and the win effect. Each test starts with Begin or BeginMain, which reset
 * the engine and GameContex, so the tests depend on running one at a time. Time passes only
 * through "wait" commands.
 */
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    /// <summary>
    /// Looked up again on every use, so after a reload it returns the new scene's component rather
    /// than the destroyed one.
    /// </summary>
    static MainScene Main => Find("MainScene").GetComponent<MainScene>();

    [Fact]
    public void LevelStartFillsTheLabelsShowsItsLevelAndCountsDown()
    {
        Begin();
        // These are set after Begin, which would overwrite them, and before the Play taps, so the
        // main scene reads them when it starts.
        GameContex.curLevel = 3;
        GameContex.numCoin = 4;
        GameContex.numScore = 250;
        Do("tap HomeButton.ButtonPlay", "tap ReadyScene.ButtonPlay");
        // The expected text is a decoded prefix followed by the value set above, here level 3.
        Assert.Equal(Codes.decode("emY=") + 3, Label("TextMap"));
        Assert.Equal(Codes.decode("e3tG") + 250, Label("textScore"));
        Assert.Equal(Codes.decode("M2tG") + 4, Label("textCoin"));
        Assert.True(Shown("level3"));
        Assert.False(Shown("level1"));
        // The timer starts at 200, as the pause test shows, and 60 wait steps take it down by one
        // to 199.
        Do("wait 60");
        Assert.Equal(Codes.decode("Dg==") + 199, Label("textTime"));
        // While isStopClick is set the countdown holds, so 120 more steps still leave 199.
        Main.isStopClick = true;
        Do("wait 120");
        Assert.Equal(199, Main.numTime);
        Main.isStopClick = false;
        // From 10, 60 steps give 9, and at that value the label is expected to turn red.
        Main.numTime = 10;
        Do("wait 60");
        Assert.Equal(Codes.decode("Dg==") + 9, Label("textTime"));
        Assert.Equal(Color.red, Get<UILabel>("textTime").color);
    }

    [Fact]
    public void TimeOutCostsALifeAndBelowZeroLivesResetsTheGame()
    {
        BeginMain();
        // A timer of 1 runs out within 60 steps, which ends the level at ReadyScene and drops
        // lives from Begin's 6 to 5.
        Main.numTime = 1;
        Do("wait 60");
        Assert.Equal("ReadyScene", Scene);
        Assert.Equal(5, GameContex.numLifes);
        // With no lives left, one more time-out resets the game to six lives, level 1, no coins
        // and no score, whatever level and coins were set.
        GameContex.numLifes = 0;
        GameContex.curLevel = 4;
        GameContex.numCoin = 5;
        Do("tap ReadyScene.ButtonPlay");
        Main.numTime = 1;
        Do("wait 60");
        Assert.Equal("ReadyScene", Scene);
        Assert.Equal((6, 1, 0, 0), (GameContex.numLifes, GameContex.curLevel, GameContex.numCoin, GameContex.numScore));
    }

    [Fact]
    public void ExactlyThirtyCoinsGiveALife()
    {
        BeginMain();
        GameContex.numCoin = 29;
        // From here, holding UpArrow for two steps collects one coin, taking 29 to 30. The 30
        // coins become a life (6 to 7) and the count returns to 0.
        Place("Hero", 0f, -1.25f);
        Do("hold UpArrow", "wait 2");
        Assert.Equal((7, 0), (GameContex.numLifes, GameContex.numCoin));
        Assert.Contains("sound1Up", Engine.Sounds);
        Assert.True(Shown("OneUp(Clone)"));
        Assert.Equal(Codes.decode("M2tG") + 0, Label("textCoin"));
        Do("wait 80");
        Assert.False(Shown("OneUp(Clone)"));
        // Only an exact count of 30 gives a life. Here the count goes 0 to 28 to 31, jumping past
        // 30, so lives stay at 7.
        Main.ChangeCoin(28);
        Main.ChangeCoin(3);
        Assert.Equal((7, 31), (GameContex.numLifes, GameContex.numCoin));
    }

    [Fact]
    public void DownInAPipeMovesTheHeroInAndSetsTheNextLevelBeforeTheWinPopup()
    {
        BeginMain();
        // At this spot the Down control appears. Touching it sends the hero below y -1 and sets
        // nextLevel to 5, and the win popup shows only 40 steps later.
        Place("Hero", 30f, -0.25f);
        Do("wait 2");
        Assert.True(Shown("Down"));
        Do("touch Down", "wait 60");
        Assert.True(At("Hero").y < -1f);
        Assert.Equal(5, GameContex.nextLevel);
        Assert.False(Shown("PopupWin"));
        Do("wait 40");
        Assert.True(Shown("PopupWin"));
        Assert.False(Shown("MoveButtons"));

        // BeginMain starts over so the first pipe's state doesn't carry. This second pipe moves
        // the hero right past x 34.2 and leads to level 8.
        BeginMain();
        Place("Hero", 33.3f, -1.25f);
        Do("wait 2", "touch Down", "wait 60");
        Assert.True(At("Hero").x > 34.2f);
        Assert.Equal(8, GameContex.nextLevel);
    }

    [Fact]
    public void TheFlagPoleLowersTheFlagAndOpensTheWinPopup()
    {
        BeginMain();
        GameContex.curLevel = 1;
        Place("Hero", 39.8f, -1.25f);
        Do("wait 60");
        Assert.Equal(2, GameContex.nextLevel);
        // The flag object's name is a decoded prefix plus 1. Its y is under 1.5 while it lowers
        // and ends near -1, compared to one decimal place.
        Assert.True(At(Codes.decode("Byo1LigPPS4a") + 1).y < 1.5f);
        Do("wait 40");
        Assert.True(Shown("PopupWin"));
        Do("wait 200");
        Assert.Equal(-1f, At(Codes.decode("Byo1LigPPS4a") + 1).y, 1);
    }

    [Fact]
    public void WinPopupButtonsAndTheLastLevel()
    {
        BeginMain();
        // With nextLevel 4, Next loads level 4, Restart keeps level 4 and closes the popup, and
        // Home goes to ReadyScene.
        GameContex.nextLevel = 4;
        Do("show PopupWin", "tap PopupWin.ButtonNext");
        Assert.Equal(4, GameContex.curLevel);
        Assert.True(Shown("level4"));
        Do("show PopupWin", "tap PopupWin.ButtonRestart");
        Assert.True(Shown("level4") && !Shown("PopupWin"));
        Do("show PopupWin", "tap PopupWin.ButtonHome");
        Assert.Equal("ReadyScene", Scene);
        // At curLevel 11 the popup is expected to hide the next button and show the last-level
        // marker instead.
        GameContex.curLevel = 11;
        Do("tap ReadyScene.ButtonPlay", "show PopupWin");
        Assert.False(Shown("btn_Next"));
        Assert.True(Shown("lLevelMax"));
    }

    [Fact]
    public void PauseFreezesTimeAndItsButtons()
    {
        BeginMain();
        // Pausing sets the time scale to 0, so 120 steps leave the timer at 200. After Resume, 60
        // steps take it to 199.
        Do("tap MainButton.ButtonPause", "wait 120");
        Assert.True(Shown("PopupPause"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(200, Main.numTime);
        Do("tap PopupPause.ButtonResume", "wait 60");
        Assert.Equal(199, Main.numTime);
        Do("hold Escape", "release Escape");
        Assert.True(Shown("PopupPause"));

        BeginMain();
        GameContex.numCoin = 3;
        GameContex.numScore = 100;
        // The reload keeps the 3 coins and 100 score set just before, and the coin collected next
        // raises the coins to 4.
        Do("tap MainButton.Btn_Reset");
        Place("Hero", 0f, -1.25f);
        Do("hold UpArrow", "wait 2", "tap MainButton.ButtonPause");
        Assert.Equal(4, GameContex.numCoin);
        // Restart drops the coin gained in this run, going back to 3 coins and 100 score, and sets
        // the time scale back to 1.
        Do("tap PopupPause.ButtonRestart");
        Assert.Equal((3, 100), (GameContex.numCoin, GameContex.numScore));
        Assert.Equal(1f, Time.timeScale);
        // New Game resets the same way as running out of lives.
        Do("tap MainButton.ButtonPause", "tap PopupPause.ButtonNewGame");
        Assert.Equal((6, 1, 0, 0), (GameContex.numLifes, GameContex.curLevel, GameContex.numCoin, GameContex.numScore));
        Do("tap MainButton.ButtonPause", "tap PopupPause.ButtonHome");
        Assert.Equal("ReadyScene", Scene);
    }

    [Fact]
    public void ResetButtonReloadsMain()
    {
        BeginMain();
        MainScene before = Main;
        Do("tap MainButton.Btn_Reset");
        // A destroyed Unity object compares as false, so this shows the reload destroyed the old
        // MainScene.
        Assert.False(before);
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void StartEffectWinSpawnsTenMoreHalfASecondApart()
    {
        BeginMain();
        Do("tap MainScene.StartEffectWin");
        // Clones come 30 steps apart, yet the count stops at 11 even though 600 more steps would
        // fit twenty spacings, so spawning ends after ten more.
        Assert.Equal(1, Count("EffectWin(Clone)"));
        Do("wait 30");
        Assert.Equal(2, Count("EffectWin(Clone)"));
        Do("wait 600");
        Assert.Equal(11, Count("EffectWin(Clone)"));
    }
}
