/*
 * xUnit tests for the hero, enemies, bricks and items, run on the stub engine through the helpers
 * imported from Play. Each test starts the main level with BeginMain, sets positions with Place,
 * drives keys, touch buttons and time with scripted steps passed to Do, and then checks positions,
 * the sounds recorded in Engine.Sounds and the counters in GameContex. Waits count frames, and
 * each frame advances time by 1/60 s at the default time scale, so 60 frames make one second.
 * Engine.Sounds is cleared before a step whose sounds are checked, so sounds from earlier steps
 * cannot satisfy the assertion.
 */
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
        // After 300 frames of Left, the hero rests 3.1 left of where it stopped, and the camera
        // has stayed at x throughout. The left edge is therefore held relative to a camera that
        // follows only to the right.
        Assert.Equal(x - 3.1f, At("Hero").x, 2);
    }

    [Fact]
    public void UpKeyJumpsAndTheJumpButtonDoubleJumpsOrLongJumps()
    {
        BeginMain();
        Do("hold UpArrow", "wait 10");
        Assert.True(At("Hero").y > -0.5f);
        // The 120 frames let the hero land before the button jumps are tried.
        Do("release UpArrow", "wait 120");
        Engine.Sounds.Clear();
        Do("touch Jump", "wait 5", "untouch Jump", "touch Jump", "untouch Jump");
        // Two presses 5 frames apart give soundJump and then soundBigJump. FindAll keeps only jump
        // sounds, so other sounds played meanwhile do not break the comparison.
        Assert.Equal(new[] { "soundJump", "soundBigJump" }, Engine.Sounds.FindAll(s => s.Contains("Jump")));
        Do("wait 200");
        Engine.Sounds.Clear();
        // Here the second press comes 30 frames after the first, and no soundBigJump may follow.
        // The 200-frame waits between cases let the hero come down first.
        Do("touch Jump", "untouch Jump", "wait 30", "touch Jump", "untouch Jump");
        Assert.DoesNotContain("soundBigJump", Engine.Sounds);
        Do("wait 200");
        Engine.Sounds.Clear();
        // Holding the button for 12 frames, with no second press, must also give soundBigJump.
        Do("touch Jump", "wait 12");
        Assert.Contains("soundBigJump", Engine.Sounds);
    }

    [Fact]
    public void StompingScoresEachEnemyAndTheScorePopUpRisesAndVanishes()
    {
        BeginMain();
        // The hero starts 1.25 above the walker at the same x, so the 20 frames let it come down
        // on top of it.
        Place("Hero", 11f, 0f);
        Place("Walker", 11f, -1.25f);
        Do("wait 20");
        Assert.True(Enemy("Walker").enemyDie);
        Assert.Equal(100, GameContex.numScore);
        GameObject popUp = Find("TextScore(Clone)");
        // The pop-up is a TextScore clone whose text is a fixed prefix followed by the 100 points
        // just scored.
        Assert.Equal(Codes.decode("Dg==") + 100, popUp.GetComponent<tk2dTextMesh>().text);
        float y = popUp.transform.position.y;
        Do("wait 10");
        Assert.True(popUp.transform.position.y > y);
        // The flyer is stomped shortly before its next shot is due: it fires no more.
        Place("Hero", 23f, -1.25f);
        // Polls one frame at a time, for at most 300 frames, until the flyer's first
        // soundEnemyShoot, so the 90-frame wait that follows is counted from a shot.
        for (int i = 0; i < 300 && !Engine.Sounds.Contains("soundEnemyShoot"); i++) Do("wait 1");
        Do("wait 90");
        Place("Hero", 20f, 1f);
        Place("Flyer", 20f, -0.3f);
        // Stops as soon as the flyer counts as dead, within at most 30 frames, so the 70-frame
        // check below starts right after the stomp.
        for (int i = 0; i < 30 && !Enemy("Flyer").enemyDie; i++) Do("wait 1");
        Assert.True(Enemy("Flyer").enemyDie);
        Engine.Sounds.Clear();
        Do("wait 70");
        Assert.DoesNotContain("soundEnemyShoot", Engine.Sounds);
        // The score so far is 100 for the walker plus 300 for the flyer.
        Assert.Equal(400, GameContex.numScore);
        Place("Hero", 28f, -0.6f);
        Place("Hopper", 28f, -1.25f);
        Do("wait 30");
        Assert.True(Enemy("Hopper").enemyDie);
        // The hopper adds 300 more, taking the score from 400 to 700.
        Assert.Equal(700, GameContex.numScore);
        // A destroyed Object converts to false, so this checks that the pop-up has been removed by
        // now.
        Assert.False(popUp);
        Assert.False(Shown("Walker"));
    }

    [Fact]
    public void StompingTheTurtleGivesAShellThatAKickSendsTheWayTheHeroFacesToKillOthers()
    {
        BeginMain();
        Place("Hero", 12.5f, 0f);
        Do("wait 20");
        // Stomping the turtle makes it count as dead and scores 200.
        Assert.True(Enemy("Turtle").enemyDie);
        Assert.Equal(200, GameContex.numScore);
        float shell = At("Turtle").x;
        Place("Walker", shell - 1.5f, -1.25f);
        // A localScale.x of -1 makes the hero face left, so the kick should send the shell towards
        // the walker placed 1.5 to its left.
        Hero.transform.localScale = new Vector3(-1f, 1f, 1f);
        Place("Hero", shell, 0f);
        Do("wait 20");
        // A kicked shell no longer counts as dead.
        Assert.False(Enemy("Turtle").enemyDie);
        Do("wait 40");
        Assert.True(At("Turtle").x < shell - 1f);
        Assert.True(Enemy("Walker").enemyDie);
        // The walker hit by the shell adds 100, taking the score from 200 to 300.
        Assert.Equal(300, GameContex.numScore);
    }

    [Fact]
    public void EnemiesWaitForTheCameraWalkTurnHopFlyAndShootAndStopWhenLeftBehind()
    {
        BeginMain();
        Do("wait 60");
        // The walker has not moved in the first 60 frames, before the hero is brought closer.
        Assert.Equal(11f, At("Walker").x, 2);
        Place("Hero", 6f, -1.25f);
        // brickWalkerMin starts at 7 and brickWalkerMax at 6, so any reading between them replaces
        // both.
        float walkerMin = 11f, brickWalkerMin = 7f, brickWalkerMax = 6f;
        for (int i = 0; i < 300; i++)
        {
            Do("wait 1");
            walkerMin = System.Math.Min(walkerMin, At("Walker").x);
            brickWalkerMin = System.Math.Min(brickWalkerMin, At("BrickWalker").x);
            brickWalkerMax = System.Math.Max(brickWalkerMax, At("BrickWalker").x);
        }
        // The walker comes left to between 8.4 and 8.8 and ends more than 0.5 right of that point,
        // so it turned back. The brick walker covers more than 0.8 without leaving the range 5.75
        // to 7.25.
        Assert.InRange(walkerMin, 8.4f, 8.8f);
        Assert.True(At("Walker").x > walkerMin + 0.5f);
        Assert.True(brickWalkerMin > 5.75f && brickWalkerMax < 7.25f && brickWalkerMax - brickWalkerMin > 0.8f);

        Place("Hero", 23f, -1.25f);
        float hopperTop = -2f, flyerMin = 1f, flyerMax = -2f;
        GameObject bullet = null;
        float bulletFrom = 0f, bulletTo = 0f;
        for (int i = 0; i < 600; i++)
        {
            Do("wait 1");
            hopperTop = System.Math.Max(hopperTop, At("Hopper").y);
            flyerMin = System.Math.Min(flyerMin, At("Flyer").y);
            flyerMax = System.Math.Max(flyerMax, At("Flyer").y);
            // The cast compares references. A destroyed bullet still equals null under Object's ==
            // operator, so without the cast a later bullet would replace the first one tracked.
            if ((object)bullet == null && Shown("BulletEnemy(Clone)")) bulletFrom = (bullet = Find("BulletEnemy(Clone)")).transform.position.x;
            else if (bullet) bulletTo = bullet.transform.position.x;
        }
        Assert.True(hopperTop > -0.6f);
        Assert.True(flyerMin < -0.9f && flyerMax > 0.4f);
        // The tracked bullet travelled more than 1 to the left and was destroyed before the 600
        // frames ended.
        Assert.True(bulletTo < bulletFrom - 1f && !bullet);
        // With the hero at 23, the walker is no longer shown.
        Assert.False(Shown("Walker"));
    }

    [Fact]
    public void SideContactShrinksABigHeroForASecondAndKillsASmallOne()
    {
        BeginMain();
        GameContex.isSupperMario = true;
        Place("Hero", 10f, -1.25f);
        Place("Walker", 10.2f, -1.25f);
        // Two frames are enough for the side contact: the big hero becomes small and the Shield
        // shows.
        Do("wait 2");
        Assert.False(GameContex.isSupperMario);
        Assert.True(Shown("Shield"));
        Do("wait 62");
        // After 64 frames in all, just over a second, the shield is gone, so a second touch can
        // hurt.
        Assert.False(Shown("Shield"));
        Place("Walker", At("Hero").x + 0.2f, -1.25f);
        Do("wait 2");
        Assert.True(Get<PlayerController>("Hero").playerDie);
        Assert.Contains("player_Die", Engine.Sounds);
        Do("wait 100");
        Assert.Equal("ReadyScene", Scene);
        // The death sends the game to ReadyScene with 5 lives, one fewer than the 6 that a game
        // over restores in the next test.
        Assert.Equal(5, GameContex.numLifes);
    }

    [Fact]
    public void FallingIntoThePitKillsAndBelowZeroLivesTheGameStartsOver()
    {
        BeginMain();
        GameContex.numLifes = 0;
        GameContex.numScore = 500;
        GameContex.numCoin = 5;
        GameContex.curLevel = 2;
        // At x 14.75 and ground height the hero is over the pit, and 150 frames cover the fall,
        // the death and the scene change.
        Place("Hero", 14.75f, -1.25f);
        Do("wait 150");
        Assert.Contains("gameOver", Engine.Sounds);
        Assert.Equal("ReadyScene", Scene);
        // A game over with no lives left restores 6 lives and level 1 and clears the coins and the
        // score.
        Assert.Equal((6, 1, 0, 0), (GameContex.numLifes, GameContex.curLevel, GameContex.numCoin, GameContex.numScore));
    }

    /// <summary>
    /// Puts the hero on the ground at x, holds UpArrow for 2 frames to jump into the brick above,
    /// and then waits 60 frames for the bump and whatever it releases.
    /// </summary>
    static void HitBrick(float x)
    {
        Place("Hero", x, -1.25f);
        Do("wait 1", "hold UpArrow", "wait 2", "release UpArrow", "wait 60");
    }

    [Fact]
    public void BricksGiveCoinsOrAnItemBreakOrBumpAndHitWhatStandsOnThem()
    {
        BeginMain();
        HitBrick(0f);
        Assert.Equal(1, GameContex.numCoin);
        Assert.Contains("coin", Engine.Sounds);
        HitBrick(1.5f);
        Assert.Contains("itemShow", Engine.Sounds);
        Assert.True(At("Mushroom(Clone)").y > -0.5f);
        Engine.Sounds.Clear();
        HitBrick(1.5f);
        // A second hit on the same brick plays only not_Trigger_Brick, with no itemShow and no
        // other brick sound.
        Assert.Equal(new[] { "not_Trigger_Brick" }, Engine.Sounds.FindAll(s => s.Contains("Brick") || s == "itemShow"));
        Place("BrickWalker", 6.5f, 0f);
        HitBrick(6.5f);
        // Hitting a brick kills the enemy standing on it, and a small hero leaves Brick1 in place.
        Assert.True(Enemy("BrickWalker").enemyDie);
        Assert.True(Shown("Brick1"));
        GameContex.isSupperMario = true;
        HitBrick(7f);
        // A big hero breaks Brick2 instead.
        Assert.False(Shown("Brick2"));
        Assert.Contains("brickBreak", Engine.Sounds);
        Do("wait 600");
        // After 600 frames the mushroom is put back on top of the brick at x 6. Jumping into that
        // brick from below must turn it round, which shows as its localScale.x changing sign.
        Place("Mushroom(Clone)", 6f, -0.03f);
        Do("wait 2");
        float facing = Find("Mushroom(Clone)").transform.localScale.x;
        Place("Hero", 6f, -1.25f);
        Do("hold UpArrow", "wait 3");
        Assert.Equal(-facing, Find("Mushroom(Clone)").transform.localScale.x);
    }

    [Fact]
    public void MushroomGrowsFlowerGivesShootingToABigHeroAndStarGivesAShieldFor16Seconds()
    {
        BeginMain();
        HitBrick(3f);
        Place("Hero", 3f, 0f);
        Do("wait 2");
        Assert.True(GameContex.isSupperMario);
        Assert.False(GameContex.isShooting);
        // The brick at 3 makes a small hero big without giving it shooting, and this is worth
        // 1000.
        Assert.Equal(1000, GameContex.numScore);
        Assert.True(Shown("EffectAnItem(Clone)"));

        // The second BeginMain starts over. This time the mushroom makes the hero big first, so
        // the same brick's item then gives shooting, and the score reaches 2000 from the two
        // items.
        BeginMain();
        HitBrick(1.5f);
        Do("wait 600");
        Place("Hero", At("Mushroom(Clone)").x, -1.25f);
        Do("wait 2");
        Assert.True(GameContex.isSupperMario);
        Assert.False(Shown("Mushroom(Clone)"));
        HitBrick(3f);
        Place("Hero", 3f, 0f);
        Do("wait 2");
        Assert.True(GameContex.isShooting);
        Assert.Equal(2000, GameContex.numScore);
        HitBrick(4.5f);
        Place("Hero", 1.5f, -1.25f);
        // The hero steps aside for 300 frames while the star from the brick at 4.5 moves, and is
        // then placed on the star.
        Do("wait 300");
        Place("Hero", At("Star(Clone)").x, At("Star(Clone)").y);
        Do("wait 2");
        Assert.True(GameContex.isShield);
        Assert.Equal(3000, GameContex.numScore);
        Do("wait 950");
        Assert.True(GameContex.isShield);
        Do("wait 20");
        // The shield still holds 952 frames after pickup and is gone by 972. This brackets 16
        // seconds, which is 960 frames at 60 frames per second.
        Assert.False(GameContex.isShield);
    }

    [Fact]
    public void ShootingSendsOneBouncingBulletAtATimeThatKillsAndVanishesOnWalls()
    {
        BeginMain();
        GameContex.isSupperMario = GameContex.isShooting = true;
        Place("Hero", 9f, -1.25f);
        Place("Plant", 10.5f, -1.2f);
        Place("Walker", 11.5f, -1.25f);
        Do("touch Shoot", "untouch Shoot", "touch Shoot", "untouch Shoot");
        // Two quick presses leave a single player bullet, moving right from the hero at 9.
        Assert.Equal(1, Count("BulletPlayer(Clone)"));
        Assert.True(At("BulletPlayer(Clone)").x > 9f);
        Do("wait 20");
        Assert.False(Shown("Plant"));
        // The bullet kills the plant for 300 points.
        Assert.Equal(300, GameContex.numScore);
        Do("touch Shoot", "untouch Shoot", "wait 40");
        Assert.True(Enemy("Walker").enemyDie);
        // The walker adds 100, taking the score to 400.
        Assert.Equal(400, GameContex.numScore);
        // After 40 frames no player bullet is left.
        Assert.Equal(0, Count("BulletPlayer(Clone)"));
        Find("Hero").transform.localScale = new Vector3(-1f, 1f, 1f);
        Do("touch Shoot", "untouch Shoot", "wait 3");
        // When the hero faces left, the bullet travels to the left of the hero.
        Assert.True(At("BulletPlayer(Clone)").x < 8.8f);
        Do("wait 20");
        Assert.Equal(0, Count("BulletPlayer(Clone)"));
        // A flyer shot down shortly before its next shot is due fires no more.
        Place("Hero", 23f, -1.25f);
        for (int i = 0; i < 300 && !Engine.Sounds.Contains("soundEnemyShoot"); i++) Do("wait 1");
        Do("wait 80");
        Place("Hero", 20.8f, -1.25f);
        Place("Flyer", 20f, -1f);
        Do("touch Shoot", "untouch Shoot");
        for (int i = 0; i < 30 && !Enemy("Flyer").enemyDie; i++) Do("wait 1");
        Assert.True(Enemy("Flyer").enemyDie);
        Engine.Sounds.Clear();
        Do("wait 70");
        Assert.DoesNotContain("soundEnemyShoot", Engine.Sounds);
    }

    [Fact]
    public void ThePlantRisesAndSinksHurtsOnTouchAndDiesToTheShield()
    {
        BeginMain();
        Place("Hero", 23f, -1.25f);
        float top = -1f, last = 0f;
        for (int i = 0; i < 600; i++)
        {
            Do("wait 1");
            // Tracks the highest y the plant reaches over 600 frames.
            top = System.Math.Max(top, last = At("Plant").y);
        }
        // With precision 1, xUnit rounds both values to one decimal, so the top must round to 0.1,
        // roughly between 0.05 and 0.15.
        Assert.Equal(0.11f, top, 1);
        GameContex.isSupperMario = true;
        Place("Hero", 26f, -0.2f);
        Place("Plant", 26f, 0f);
        Do("wait 2");
        // Touching the raised plant shrinks the big hero.
        Assert.False(GameContex.isSupperMario);
        Place("Plant", 26f, -0.9f);
        // The plant is lowered and 70 frames pass before the shield is tried. This is longer than
        // the 64 frames after which the hit shield had gone in the side-contact test.
        Do("wait 70");
        GameContex.isShield = true;
        Place("Plant", 26f, 0f);
        Do("wait 2");
        Assert.False(Shown("Plant"));
        // Touching the plant while shielded kills it for 300.
        Assert.Equal(300, GameContex.numScore);
    }
}
