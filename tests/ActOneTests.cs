/*
 * Plays Emerald Hill Zone Act 1 and checks the level's rules: the intro and Ruby's warp, the
 * picked character and the camera, running speed on each slope, and jumps, rolls and the spin
 * dash. It also checks rings and the life at 100, hits and scattered rings, deaths and game over,
 * both enemies, the goal sign and Sonic's drop dash. Each test starts at a scene and lets a few
 * frames pass. It then drives the player with held keys and frame counts, waiting on conditions
 * with Game.Until before it checks state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MomentumPlatforming;

public class ActOneTests
{
    const string ActOne = "Emerald Hill Zone Act 1";

    [Fact]
    public void IntroWalksIntoRubyWhoseWarpBringsActOneWithItsName()
    {
        Game.Start("Intro Cutscene");
        // After 200 frames the cutscene character has arrived and Ruby's warp is over twice its
        // size; 200 more bring in Act 1 with the level name shown.
        Game.Type("200");
        Assert.True(Game.Find<CutsceneCharacter>().reachedDestination);
        Assert.True(Game.Find<RubyFunctions>().warp.transform.localScale.x > 2);
        Game.Type("200");
        Assert.Equal(ActOne, Engine.sceneName);
        var levelName = Game.Find<LevelText>().currentLevelName;
        Assert.True(levelName.activeSelf);
        // In Act 1 the warp shrinks; 200 frames later the level name is hidden and no
        // RubyFunctions is left.
        var warp = Game.Find<RubyFunctions>().warp.transform;
        var scale = warp.localScale.x;
        Game.Type("10");
        Assert.True(warp.localScale.x < scale);
        Game.Type("200");
        Assert.False(levelName.activeSelf);
        Assert.Null(Game.Find<RubyFunctions>());
    }

    [Fact]
    public void LevelStartsWithThePickedCharacterFollowedByTheCamera()
    {
        Game.Start("Character Select Screen");
        // One step down picks the second character, so only the Tails object is active, showing 0
        // rings and 5 lives.
        Game.Type("down", "1", "jump", "400");
        Assert.Equal(ActOne, Engine.sceneName);
        var manager = Game.Find<ManageCharacters>();
        Assert.True(manager.tails.activeSelf && !manager.sonic.activeSelf && !manager.knuckles.activeSelf);
        Assert.Equal("Rings: 0", Game.Player.ringsText.text);
        Assert.Equal("Lives: 5", Game.Player.livesText.text);
        Game.Type("right 60");
        // Running right, the camera's x equals the player's; once he is left of x -1.8, the camera
        // sits at about -1 rather than with him.
        Assert.Equal(Game.Player.transform.position.x, Camera.main.transform.position.x);
        Game.Until("left", () => Game.Player.transform.position.x < -1.8f);
        Assert.Equal(-1, Camera.main.transform.position.x, 0.1);
    }

    [Fact]
    public void RunningReachesEachGroundsTopSpeedSlowsBrakesTurnsAndStopsAtTheWall()
    {
        Game.Start(ActOne);
        Game.Type("5");
        var player = Game.Player;
        // Holding right, his speed is about 6 on level ground by x 25, 8 downhill by x 39 and 4
        // uphill by x 49.5, each within 0.1.
        Game.Until("right", () => player.transform.position.x > 25);
        Assert.Equal(sonicBehavior.LEVELMOVINGRIGHT, player.currentBehavior);
        Assert.Equal(6, player.currentRightSpeed, 0.1);
        Game.Until("right", () => player.transform.position.x > 39);
        Assert.Equal(sonicBehavior.DOWNHILLMOVINGRIGHT, player.currentBehavior);
        Assert.Equal(8, player.currentRightSpeed, 0.1);
        Game.Until("right", () => player.transform.position.x > 49.5f);
        Assert.Equal(sonicBehavior.UPHILLMOVINGRIGHT, player.currentBehavior);
        Assert.Equal(4, player.currentRightSpeed, 0.1);
        // Fifteen frames without input slow him to between 0.1 and 3.5; holding left then flips
        // him to run left down the slope.
        Game.Type("15");
        Assert.InRange(player.currentRightSpeed, 0.1f, 3.5f);
        Game.Type("left 30");
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(sonicBehavior.DOWNHILLMOVINGLEFT, player.currentBehavior);
        // Holding right for 200 frames takes him up to the wall, where he stands still at x 53.5
        // to 54 with no speed.
        Game.Type("right 200");
        Assert.Equal(sonicBehavior.STILLRIGHT, player.currentBehavior);
        Assert.Equal(0, player.currentRightSpeed);
        Assert.InRange(player.transform.position.x, 53.5f, 54);
    }

    [Fact]
    public void LandingOnTheDownhillWhileHoldingBackKeepsRunningDownhill()
    {
        Game.Start(ActOne);
        Game.Type("5", "right 280", "right jump", "right 60");
        // Left is held for up to 30 frames while he lands; on ground sloping down to the right he
        // must still run downhill right.
        Game.Until("left", () => Game.Player.touchingGround, 30);
        Assert.True(Game.Player.groundSlopesDownRight);
        Assert.Equal(sonicBehavior.DOWNHILLMOVINGRIGHT, Game.Player.currentBehavior);
    }

    [Fact]
    public void JumpDuckRollAndSpinDash()
    {
        Game.Start(ActOne);
        Game.Type("5");
        var player = Game.Player;
        // Runs for 30 frames, coasts for 40 and jumps; 20 frames later he is above y 1 in the
        // balled collider, and 60 more land him still at y 0.2.
        Game.Type("right 30", "40", "jump", "20");
        Assert.Equal(sonicBehavior.AIRBORNRIGHT, player.currentBehavior);
        Assert.True(player.transform.position.y > 1 && player.balledCollider.enabled);
        Game.Type("60");
        Assert.Equal(sonicBehavior.STILLRIGHT, player.currentBehavior);
        Assert.Equal(0.2f, player.transform.position.y, 0.01);
        var x = player.transform.position.x;

        // Holding down ducks him, jump while ducked starts the spin dash, and the frame down is
        // let go sends him rolling at about 8.
        Game.Type("down 30");
        Assert.Equal(sonicBehavior.DUCKINGRIGHT, player.currentBehavior);
        Assert.True(player.ducked);
        Game.Type("down jump", "down 30");
        Assert.Equal(sonicBehavior.SPINDASHRIGHT, player.currentBehavior);
        Game.Type("1");
        Assert.Equal(sonicBehavior.LEVELROLLINGRIGHT, player.currentBehavior);
        Assert.Equal(8, player.currentRightSpeed, 0.1);
        Game.Type("60");
        Assert.True(player.transform.position.x > x + 3);

        // Pressing down while running right rolls him with only the balled collider on; with down
        // held, the roll goes on until it ends in a duck.
        Game.Type("right 60", "down");
        Assert.Equal(sonicBehavior.LEVELROLLINGRIGHT, player.currentBehavior);
        Assert.True(player.balledCollider.enabled && !player.normalCollider.enabled);
        Game.Until("down", () => player.currentBehavior != sonicBehavior.LEVELROLLINGRIGHT);
        Assert.Equal(sonicBehavior.DUCKINGRIGHT, player.currentBehavior);

        // Turning left, waiting, ducking and letting go leaves him standing left with the normal
        // collider back.
        Game.Type("left 2", "60", "down 30", "1");
        Assert.Equal(sonicBehavior.STILLLEFT, player.currentBehavior);
        Assert.True(player.normalCollider.enabled && !player.balledCollider.enabled);
    }

    [Fact]
    public void EachRingCountsOnceAndTheHundredthGivesALife()
    {
        Game.Start(ActOne);
        Game.Type("5");
        var player = Game.Player;
        // At 99 rings the lives are still 5 and 110 - 99 = 11 Ring objects remain; the 100th ring
        // makes 6 lives, and after all 110 no further life is added.
        Game.Until("right", () => player.ringCount == 99);
        Assert.Equal("Rings: 99", player.ringsText.text);
        Assert.Equal("Lives: 5", player.livesText.text);
        Assert.Equal(110 - 99, Engine.Objects.Count(o => o.tag == "Ring"));
        Game.Until("right", () => player.ringCount == 100);
        Assert.Equal("Lives: 6", player.livesText.text);
        Game.Type("right 120");
        Assert.Equal(110, player.ringCount);
        Assert.Equal("Lives: 6", player.livesText.text);
    }

    static int Count(string tag) => Engine.Objects.Count(o => o.tag == tag);

    /// <summary>
    /// True in either injured state, whichever way the hit threw him.
    /// </summary>
    static bool Hurt(MomentumPlatforming player) => player.currentBehavior == sonicBehavior.INJUREDLEFT || player.currentBehavior == sonicBehavior.INJUREDRIGHT;

    // From the start over the wall, with all 110 rings.
    static MomentumPlatforming PastTheWall()
    {
        // Runs right to the wall, jumps it and runs 40 frames on the far side.
        Game.Start(ActOne);
        Game.Type("5");
        var player = Game.Player;
        Game.Until("right", () => player.rightBlocked);
        Game.Type("right jump", "right 40");
        return player;
    }

    [Fact]
    public void AShotWithRingsKnocksBackAndScattersThemToBePickedUpForAWhile()
    {
        var player = PastTheWall();
        // A hit there throws him left with 0 rings, mercy invincibility and no control: holding
        // right for 20 frames still moves him more than 0.3 to the left.
        Game.Until("right", () => Hurt(player));
        Assert.Equal(sonicBehavior.INJUREDLEFT, player.currentBehavior);
        Assert.Equal("Rings: 0", player.ringsText.text);
        Assert.True(player.hasMercyInvincibility && player.controlDisabled);
        var x = player.transform.position.x;
        Game.Type("right 20");
        Assert.True(player.transform.position.x < x - 0.3f);
        // The hit leaves 20 Dropped Ring objects; none is collected for 30 frames, and some are
        // within the next 120.
        var scattered = Engine.Objects.Where(o => o.tag == "Dropped Ring").ToList();
        Assert.Equal(20, scattered.Count);
        Game.Type("right 30");
        Assert.Equal(0, player.ringCount);
        Game.Until("right", () => player.ringCount > 0, 120);
        Assert.Equal("Rings: " + player.ringCount, player.ringsText.text);
        // After 300 more frames each kept reference to a scattered ring tests false, and the mercy
        // invincibility has ended.
        Game.Type("300");
        Assert.DoesNotContain(scattered, ring => ring);
        Assert.False(player.hasMercyInvincibility);
    }

    /// <summary>
    /// Read from LivesFunctions, so the count can be checked apart from the lives text.
    /// </summary>
    static int Lives => Game.Find<LivesFunctions>().displayLives();

    static void DieAndRestart(int livesLeft)
    {
        // Waits up to 120 frames for the log line, then clears the log so the next death can't
        // match this one. Five frames later Act 1 is back with the player at x 0 and one life
        // fewer.
        Game.Until("", () => Engine.printed.Contains("Lost a life."), 120);
        Engine.printed.Clear();
        Game.Type("5");
        Assert.Equal(ActOne, Engine.sceneName);
        Assert.Equal(0, Game.Player.transform.position.x);
        Assert.Equal(livesLeft, Lives);
        Assert.Equal("Lives: " + livesLeft, Game.Player.livesText.text);
    }

    [Fact]
    public void DyingByAHitWithoutRingsOrAPitCostsALifeAndTheLastEndsTheGame()
    {
        Game.Start(ActOne);
        Game.Type("5");
        // Walking left from the start ends, with no rings to lose, in DYING with both colliders
        // off.
        Game.Until("left", () => Game.Player.currentBehavior == sonicBehavior.DYING);
        Assert.False(Game.Player.normalCollider.enabled || Game.Player.balledCollider.enabled);
        DieAndRestart(4);

        // Second life: jumping left off the edge falls below y -1 into the pit.
        Game.Type("left 20", "left jump");
        Game.Until("left", () => Game.Player.currentBehavior == sonicBehavior.DYING);
        Assert.True(Game.Player.transform.position.y < -1);
        DieAndRestart(3);

        // Worked count: the first two deaths take the lives from 5 to 4 and then 3, and this loop
        // takes them to 2 and then 1. The fifth death loads the Title Screen and logs Game Over
        // instead of restarting the act.
        for (var lives = 3; lives > 1; lives--)
        {
            Game.Until("left", () => Game.Player.currentBehavior == sonicBehavior.DYING);
            DieAndRestart(lives - 1);
        }
        Game.Until("left", () => Engine.sceneName == "Title Screen");
        Assert.Contains("Game Over", Engine.printed);
    }

    // Walks near the enemy until it shoots.
    static ProjectileFunctions WakeTheEnemy(EnemyFunctions enemy)
    {
        // Holds right until the enemy wakes, then waits up to 60 idle frames for a shot and one
        // frame more before reading it.
        Game.Until("right", () => enemy.activated);
        Game.Until("", () => Game.Find<ProjectileFunctions>(), 60);
        Game.Type("1");
        return Game.Find<ProjectileFunctions>();
    }

    // Hops back over the wall, over the shot and out of the enemy's range.
    static void HopBack() => Game.Type("left 20", "left jump", "left 60", "10");

    [Fact]
    public void AnEnemyWakesNearThePlayerPatrolsShootsAtItAndFallsToARoll()
    {
        var player = PastTheWall();
        var enemy = Game.Find<EnemyFunctions>();
        Assert.False(enemy.activated);
        var shot = WakeTheEnemy(enemy);
        // The shot aims at the player's x and flies left with a velocity of length 3.
        Assert.Equal(player.transform.position.x, shot.targetPosition.x, 0.1);
        Assert.True(shot.projectileRB.velocity.x < 0);
        Assert.Equal(3, Vector2.Distance(shot.projectileRB.velocity, new Vector2(0, 0)), 0.01);
        // Back behind the wall, under x 54, he leaves the enemy to patrol; it flips at about x 59
        // and turns back at about x 65.
        HopBack();
        Assert.True(player.transform.position.x < 54);
        Game.Until("", () => enemy.GetComponent<SpriteRenderer>().flipX, 400);
        Assert.Equal(59, enemy.transform.position.x, 0.1);
        Game.Until("", () => !enemy.GetComponent<SpriteRenderer>().flipX, 400);
        Assert.Equal(65, enemy.transform.position.x, 0.1);

        // Jumping the wall again takes a hit; once he recovers, closing to within 0.9 and pressing
        // down rolls him into the enemy, which is gone within 60 frames.
        Game.Until("right", () => player.rightBlocked);
        Game.Type("right jump");
        Game.Until("right", () => Hurt(player));
        Game.Until("", () => !Hurt(player));
        Game.Until("right", () => enemy.transform.position.x - player.transform.position.x < 0.9f);
        Game.Type("right down");
        Assert.Equal(sonicBehavior.LEVELROLLINGRIGHT, player.currentBehavior);
        Game.Until("", () => !enemy, 60);
    }

    [Fact]
    public void AnEnemyMovingUpAndDownWakesNearThePlayerShootsAtItTurnsAtItsExtremesAndFallsToARoll()
    {
        Game.Start(ActOne);
        // Runs right, comes back left and jumps, bringing him into range of the enemy that moves
        // up and down.
        Game.Type("5", "right 60", "left 110", "left jump");
        var player = Game.Player;
        var enemy = Engine.Objects.Select(o => o.GetComponent<EnemyFunctions>()).First(e => e && e.verticallyMoving);
        Assert.False(enemy.activated);
        // It wakes within 120 frames with the player between x -7 and -6, and its shot aims at his
        // x and flies right.
        Game.Until("left", () => enemy.activated, 120);
        Assert.InRange(player.transform.position.x, -7, -6);
        Game.Until("", () => Game.Find<ProjectileFunctions>(), 60);
        Game.Type("1");
        var shot = Game.Find<ProjectileFunctions>();
        Assert.Equal(player.transform.position.x, shot.targetPosition.x, 0.1);
        Assert.True(shot.projectileRB.velocity.x > 0);
        // It turns within 0.05 of its high extreme, by which time the player has no rings.
        Game.Until("", () => !enemy.goingUp, 200);
        Assert.Equal(enemy.highExtreme, enemy.transform.position.y, 0.05);
        Assert.Equal(0, player.ringCount);

        // Once he has recovered and stepped right, it turns at its low extreme with no shot left
        // in the scene.
        Game.Until("", () => !Hurt(player), 60);
        Game.Type("right 5", "30");
        Game.Until("", () => enemy.goingUp, 200);
        Assert.Equal(enemy.lowExtreme, enemy.transform.position.y, 0.05);
        Assert.Null(Game.Find<ProjectileFunctions>());
        // When it is going down below y 1.2, a roll to the left past x -8.6 destroys it within 30
        // frames.
        Game.Until("", () => !enemy.goingUp && enemy.transform.position.y < 1.2f, 200);
        Game.Until("left", () => player.transform.position.x < -8.6f, 120);
        Game.Until("left down", () => !enemy, 30);
        Assert.Equal(sonicBehavior.LEVELROLLINGLEFT, player.currentBehavior);
    }

    [Fact]
    public void TheGoalSignSpinsOutTheLevelAndOver99RingsGiveALife()
    {
        // Clears the patrolling enemy as the patrol test does, pressing down within 2 units of it.
        var player = PastTheWall();
        var enemy = Game.Find<EnemyFunctions>();
        WakeTheEnemy(enemy);
        HopBack();
        Game.Until("", () => enemy.GetComponent<SpriteRenderer>().flipX, 400);
        Game.Until("right", () => player.rightBlocked);
        Game.Type("right jump");
        Game.Until("right", () => enemy.transform.position.x - player.transform.position.x < 2);
        Game.Type("right down");
        Game.Until("", () => !enemy, 60);

        // At the goal, control is taken away and the sign plays Sign Spin. Once Done spinning. is
        // logged, the spin count is 0, the level music object is off and the sign shows Sign End.
        Game.Until("right", () => player.currentBehavior == sonicBehavior.PASSLEVEL);
        var goal = Game.Find<GoalFunctions>();
        var sign = goal.GetComponent<Animator>();
        Assert.True(player.controlDisabled);
        Assert.Equal("Sign Spin", sign.state);
        Game.Until("", () => Engine.printed.Contains("Done spinning."), 120);
        Assert.Equal(0, goal.spinTimes);
        Assert.False(goal.levelMusic.activeSelf);
        Assert.Equal("Sign End", sign.state);
        var x = player.transform.position.x;
        // Control is still off: while left is held for 30 frames, he moves more than 2 to the
        // right.
        Game.Type("left 30");
        Assert.True(player.transform.position.x > x + 2);
        // He reaches the goal with all 110 rings and 6 lives; within 200 frames a 7th life shows
        // and Act 2 loads.
        Assert.Equal("Lives: 6", player.livesText.text);
        Assert.Equal(110, player.ringCount);
        Game.Until("", () => player.livesText.text == "Lives: 7", 200);
        Assert.Equal("Emerald Hill Zone Act 2", Engine.sceneName);
    }

    [Fact]
    public void SonicsDropDashRollsOffAtItsChargeOnLandingUnlessLetGo()
    {
        Game.Start(ActOne);
        Game.Type("5");
        var player = Game.Player;
        // Jump, a 10-frame release and a second press in the air start the drop dash. Held through
        // the landing, it rolls him right at over 10 with the charge spent.
        Game.Type("jump", "10", "jump 10");
        Assert.Equal(sonicBehavior.AERIALABILITYRIGHT, player.currentBehavior);
        Assert.Contains("Drop-dashing.", Engine.printed);
        Game.Until("jump", () => player.touchingGround);
        Game.Type("jump");
        Assert.Equal(sonicBehavior.LEVELROLLINGRIGHT, player.currentBehavior);
        Assert.True(player.currentRightSpeed > 10 && player.spinDashCharge == 0);
        Game.Type("10");
        Assert.True(player.transform.position.x > 1.5f);

        Game.Start(ActOne);
        // Restarted, the same dash let go for a frame in the air leaves him falling with no
        // charge, and after 90 frames he stands at x 0.
        Game.Type("5", "jump", "10", "jump 10", "1");
        Assert.Equal(sonicBehavior.AIRBORNRIGHT, Game.Player.currentBehavior);
        Assert.Equal(0, Game.Player.spinDashCharge);
        Game.Type("90");
        Assert.Equal(sonicBehavior.STILLRIGHT, Game.Player.currentBehavior);
        Assert.Equal(0, Game.Player.transform.position.x);
    }

    [Fact]
    public void TheLivesAreKeptAcrossScenesShownAndLoggedWhenAsked()
    {
        Game.Start(ActOne);
        // The lives word makes LivesFunctions log the count: 5 at first, then 4 after a death,
        // matching the text.
        Game.Type("5", "lives");
        Assert.Contains("Sonic has 5 lives.", Engine.printed);
        Game.Until("left", () => Game.Player.currentBehavior == sonicBehavior.DYING);
        Game.Until("", () => Engine.printed.Contains("Lost a life."), 120);
        Game.Type("5", "lives");
        Assert.Equal("Lives: 4", Game.Player.livesText.text);
        Assert.Contains("Sonic has 4 lives.", Engine.printed);
    }
}
