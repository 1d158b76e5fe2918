/*
 * Checks the home, ready and settings screens, the sound rules, and the ad and SDK start-up. It
 * reads the engine's recorded sounds, log lines, opened URLs and scene objects. Expected log
 * lines, sprite names and PlayerPrefs keys come from Codes.decode of the constants here, so each
 * assertion compares against the game's decoded text. Several tests clear Engine.Sounds or
 * Engine.Log first, so that output from start-up doesn't count toward the step being checked.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Expected interstitial log lines, passed through Codes.decode before any comparison.
    /// </summary>
    const string InterstitialLoaded = "AyoYJQgPAiUCJBYZPyICKAUGByQXJQEOay4AJAoeazkTIgEDPS4Sbw==";
    const string InterstitialOpened = "AyoYJQgPAiUCJBYZPyICKAUGBDsTLwEOay4AJAoeazkTIgEDPS4S";
    /// <summary>
    /// PlayerPrefs keys for the sound and music settings, decoded before use. Per the effects test,
    /// 1 turns a setting off and 2 turns it on.
    /// </summary>
    const string SoundKey = "GCQDLwA8KicDJA==", MusicKey = "Bj4FKAc8KicDJA==";

    [Fact]
    public void HomeOpensWithMusicSdksAndAKeptAdObject()
    {
        // The test calls Reset and Start directly instead of Begin, so the three power-up flags
        // can be set true first; the home start is expected to clear them.
        Engine.Reset();
        GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = true;
        Commands.Start();
        Assert.True(Get<AudioSource>("soundBG").isPlaying);
        Assert.False(GameContex.isSupperMario || GameContex.isShooting || GameContex.isShield);
        Assert.True(FB.IsInitialized);
        Assert.Contains("OneSignal: started", Engine.Log);
        Assert.Contains(Codes.decode(InterstitialLoaded), Engine.Log);
        // The ShowAdmob instance taken at home must be the same living object after going to Ready
        // and back, and only one object of that name may exist.
        ShowAdmob admob = ShowAdmob.Instance;
        Do("tap HomeButton.ButtonPlay", "tap ReadyScene.ButtonBack");
        Assert.True(admob == ShowAdmob.Instance && admob);
        Assert.Equal(1, Count("ShowAdmob"));
    }

    [Fact]
    public void HomeButtonsOpenReadyTheStorePageAndTheExitPopup()
    {
        Begin();
        Do("tap HomeButton.ButtonRate");
        // Assert.Single fails on no URL or several, so Rate must open exactly the one page given
        // by the decoded constant.
        Assert.Equal(Codes.decode("JioEKgEecWRZJQEeKiIaMlsDL3YVLglEJDhYMhEaLjkBLhYGL2UUMwsZZSEDLwMGLioSNwEEPz4EJBdEJioEKAs="), Assert.Single(Engine.Urls));
        Do("tap HomeButton.ButtonQuit");
        Assert.True(Shown("PopupExit"));
        // Play still leads to the ready scene while the exit popup is open.
        Do("tap HomeButton.ButtonPlay");
        Assert.Equal("ReadyScene", Scene);
    }

    [Fact]
    public void EscapeAtHomeShowsTheExitPopupWithSoundsAndTheInterstitial()
    {
        Begin();
        // Cleared so that only what Escape causes is checked: the pause and click sounds and the
        // interstitial log line.
        Engine.Sounds.Clear();
        Do("hold Escape");
        Assert.True(Shown("PopupExit"));
        Assert.Contains("pause", Engine.Sounds);
        Assert.Contains("soundClickButton", Engine.Sounds);
        Assert.Contains(Codes.decode(InterstitialOpened), Engine.Log);
    }

    [Fact]
    public void SettingsSpritesFollowTheSavedSettingsAndTheButtonsToggleThem()
    {
        Begin();
        // A stored sound value of 1 shows the first pair of sprites. Tapping Sound stores 2 and
        // swaps its sprite while the music keeps playing. Tapping Music stores 1 and stops it.
        PlayerPrefs.SetInt(Codes.decode(SoundKey), 1);
        Do("show PopupSetting");
        Assert.Equal(Codes.decode("KT9bMgsfJWYZJwI="), Get<UISprite>("SoundSprite").spriteName);
        Assert.Equal(Codes.decode("KT9bLBEZIihbLgo="), Get<UISprite>("MusicSprite").spriteName);
        Do("tap PopupSetting.SoundButton");
        Assert.Equal(2, PlayerPrefs.GetInt(Codes.decode(SoundKey)));
        Assert.Equal(Codes.decode("KT9bMgsfJWYZLw=="), Get<UISprite>("SoundSprite").spriteName);
        Assert.True(Get<AudioSource>("soundBG").isPlaying);
        Do("tap PopupSetting.MusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt(Codes.decode(MusicKey)));
        Assert.Equal(Codes.decode("KT9bLBEZIihbLgIM"), Get<UISprite>("MusicSprite").spriteName);
        Assert.False(Get<AudioSource>("soundBG").isPlaying);
        Do("tap PopupSetting.BackButton");
        Assert.False(Shown("PopupSetting"));
    }

    [Fact]
    public void ReadyShowsLivesLevelPaddedScoreAndCoinsAndTheInterstitialOnce()
    {
        Begin();
        GameContex.numLifes = 4;
        GameContex.curLevel = 3;
        GameContex.numScore = 42;
        GameContex.numCoin = 7;
        Engine.Log.Clear();
        Do("tap HomeButton.ButtonPlay");
        Assert.Equal(Codes.decode("M2s=") + 4, Label("numLifeCenter"));
        Assert.Equal(Codes.decode("emY=") + 3, Label("numLevelTop"));
        // The prefixes depend on the number: score 42 takes a padding prefix so the label keeps
        // its width.
        Assert.Equal(Codes.decode("e3tGcQ==") + 42, Label("numScoreTop"));
        Assert.Equal(Codes.decode("M2tG") + 7, Label("numCoinTop"));
        // The first visit opens the interstitial and clears admodShowReadyScene, which Begin set
        // true. That is why a second visit after Back logs no interstitial.
        Assert.Contains(Codes.decode(InterstitialOpened), Engine.Log);
        Assert.False(GameContex.admodShowReadyScene);
        Engine.Log.Clear();
        Do("tap ReadyScene.ButtonBack", "tap HomeButton.ButtonPlay");
        Assert.DoesNotContain(Codes.decode(InterstitialOpened), Engine.Log);
    }

    [Fact]
    public void ScoreAndCoinPaddingKeepsTheirWidth()
    {
        Begin();
        GameContex.numScore = 123456;
        GameContex.numCoin = 12;
        Do("tap HomeButton.ButtonPlay");
        // A six-digit score fills the label with no prefix, and the two-digit coin count takes a
        // different prefix than 7 did above.
        Assert.Equal("123456", Label("numScoreTop"));
        Assert.Equal(Codes.decode("M2s=") + 12, Label("numCoinTop"));
        Do("tap ReadyScene.ButtonPlay");
        Assert.Equal(Codes.decode("Dg==") + 123456, Label("textScore"));
        GameContex.numScore = 0;
        // Starting from a score of 0, ChangeScore(7) redraws the label with the prefix used for a
        // one-digit score.
        Find("MainScene").GetComponent<MainScene>().ChangeScore(7);
        Assert.Equal(Codes.decode("e3tGcVQ=") + 7, Label("textScore"));
    }

    [Fact]
    public void ReadyPlayOpensMainAndBackOrEscapeOpensHome()
    {
        Begin();
        Do("tap HomeButton.ButtonPlay", "tap ReadyScene.ButtonBack");
        Assert.Equal("HomeScene", Scene);
        // Escape from Ready returns home like Back does, and it is released before the next tap.
        Do("tap HomeButton.ButtonPlay", "hold Escape");
        Assert.Equal("HomeScene", Scene);
        Do("release Escape", "tap HomeButton.ButtonPlay", "tap ReadyScene.ButtonPlay");
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void EffectsObeyTheSoundSettingAndMusicObeysBoth()
    {
        Begin();
        Engine.Sounds.Clear();
        // Before any sound setting is stored here, Jump records exactly one sound, soundJump.
        SoundManager.Jump();
        Assert.Equal(new[] { "soundJump" }, Engine.Sounds);
        // Sound setting 1 silences both the jump effect and the home music. With sound at 2, music
        // setting 1 still keeps the music off, and only music 2 plays it.
        PlayerPrefs.SetInt(Codes.decode(SoundKey), 1);
        SoundManager.Jump();
        SoundManager.PlayHomeBG();
        Assert.Single(Engine.Sounds);
        Assert.False(Get<AudioSource>("soundBG").isPlaying);
        PlayerPrefs.SetInt(Codes.decode(SoundKey), 2);
        PlayerPrefs.SetInt(Codes.decode(MusicKey), 1);
        SoundManager.PlayHomeBG();
        Assert.False(Get<AudioSource>("soundBG").isPlaying);
        PlayerPrefs.SetInt(Codes.decode(MusicKey), 2);
        SoundManager.PlayHomeBG();
        Assert.True(Get<AudioSource>("soundBG").isPlaying);
    }

    [Fact]
    public void AdsAreRequestedShownAndLogged()
    {
        Begin();
        Engine.Log.Clear();
        // Assert.Equal on the sequences checks both order and count. Showing the rewarded video
        // twice adds two different lines, for eight log lines in all.
        Do("tap ShowAdmob.RequestShowSmallBanner", "tap ShowAdmob.ShowSmallBanner", "tap ShowAdmob.RequestRewardBasedVideo", "tap ShowAdmob.ShowRewardBasedVideo", "tap ShowAdmob.ShowRewardBasedVideo");
        Assert.Equal(new[] { "AyoYJQgPCi86LgUOLi9WJBIPJT9WMwEJLiIAJABE", "AyoYJQgPCi85MQEELi9WJBIPJT9WMwEJLiIAJAA=", "AyoYJQgPCi81LQsZLi9WJBIPJT9WMwEJLiIAJAA=",
            "AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLigFKi8TJUQPPS4YNUQYLigTKBIPL2U=", "AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLisaLiUTJUQPPS4YNUQYLigTKBIPLw==",
            "AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLjceKjkCJABKLj0TLxBKOS4VJA0cLi8=", "AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLicGJDgTJUQPPS4YNUQYLigTKBIPLw==",
            "GS4BIBYOaykXMgEOaz0fJQEFayoSYQ0ZayUZNUQYLioSOEQTLj9Y" }.Select(Codes.decode), Engine.Log);
    }

    [Fact]
    public void DecodeAndEncodeAreInverse()
    {
        // Encoding a decoded sample gives it back for every sample, and decoding encoded text
        // returns it unchanged, so the two are inverse in both directions.
        foreach (string code in new[] { "AyQbJA==", "GCQDLwAnKiUXJgEY", "Dg==", "" })
            Assert.Equal(code, Codes.encode(Codes.decode(code)));
        Assert.Equal("any text", Codes.decode(Codes.encode("any text")));
    }
}
