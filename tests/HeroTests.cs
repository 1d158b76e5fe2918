using UnityEngine;
using Xunit;
using static Play;

public class HeroTests
{
    static GameObject Hero => Find("Hero");
    static EnemyController Enemy(string name) => Get<EnemyController>(name);

    [Fact]
    public void ArrowsAndTouchButtonsRunTheCameraFollowsAndTheLeftEdgeHolds()
    {
        BeginMain();
        Do("hold RightArrow", "wait 90", "release RightArrow");
        float x = At("Hero").x;
        Assert.True(x > 1f);
        Assert.Equal(x, At("Camera").x, 2);
        Do("touch Left", "wait 30", "untouch Left");
        Assert.True(At("Hero").x < x);
        Assert.Equal(x, At("Camera").x, 2);
        Do("touch Left", "wait 300");
        Assert.Equal(x - 3.1f, At("Hero").x, 2);
    }

    [Fact]
    public void UpKeyJumpsAndTheJumpButtonDoubleJumpsOrLongJumps()
    {
        BeginMain();
        Do("hold UpArrow", "wait 10");
        Assert.True(At("Hero").y > -0.5f);
        Do("release UpArrow", "wait 120");
        Engine.Sounds.Clear();
        Do("touch Jump", "wait 5", "untouch Jump", "touch Jump", "untouch Jump");
        Assert.Equal(new[] { "soundJump", "soundBigJump" }, Engine.Sounds.FindAll(s => s.Contains("Jump")));
        Do("wait 200");
        Engine.Sounds.Clear();
        Do("touch Jump", "untouch Jump", "wait 30", "touch Jump", "untouch Jump");
        Assert.DoesNotContain("soundBigJump", Engine.Sounds);
        Do("wait 200");
        Engine.Sounds.Clear();
        Do("touch Jump", "wait 12");
        Assert.Contains("soundBigJump", Engine.Sounds);
    }

    [Fact]
    public void StompingScoresEachEnemyAndTheScorePopUpRisesAndVanishes()
    {
        BeginMain();
        Place("Hero", 11f, 0f);
        Place("Walker", 11f, -1.25f);
        Do("wait 20");
        Assert.True(Enemy("Walker").enemyDie);
        Assert.Equal(100, GameContex.numScore);
        GameObject popUp = Find("TextScore(Clone)");
        Assert.Equal(Codes.decode("Dg==") + 100, popUp.GetComponent<tk2dTextMesh>().text);
        float y = popUp.transform.position.y;
        Do("wait 10");
        Assert.True(popUp.transform.position.y > y);
        Place("Hero", 20f, 1f);
        Place("Flyer", 20f, -0.3f);
        Do("wait 30");
        Assert.True(Enemy("Flyer").enemyDie);
        Assert.Equal(400, GameContex.numScore);
        Place("Hero", 28f, -0.6f);
        Place("Hopper", 28f, -1.25f);
        Do("wait 30");
        Assert.True(Enemy("Hopper").enemyDie);
        Assert.Equal(700, GameContex.numScore);
        Assert.False(popUp);
        Assert.False(Shown("Walker"));
    }

    [Fact]
    public void StompingTheTurtleGivesAShellThatAKickSendsTheWayTheHeroFacesToKillOthers()
    {
        BeginMain();
        Place("Hero", 12.5f, 0f);
        Do("wait 20");
        Assert.True(Enemy("Turtle").enemyDie);
        Assert.Equal(200, GameContex.numScore);
        float shell = At("Turtle").x;
        Place("Walker", shell - 1.5f, -1.25f);
        Hero.transform.localScale = new Vector3(-1f, 1f, 1f);
        Place("Hero", shell, 0f);
        Do("wait 20");
        Assert.False(Enemy("Turtle").enemyDie);
        Do("wait 40");
        Assert.True(At("Turtle").x < shell - 1f);
        Assert.True(Enemy("Walker").enemyDie);
        Assert.Equal(300, GameContex.numScore);
    }
}
