/*
 * Plays boss arenas through the Game helper and checks the fight state that scripts expose. Each
 * test starts a fresh scene, idles five frames, then steers the player with a key string per frame
 * until a condition holds or a frame limit fails the test. EnterArena, JumpAgain and Chase are
 * shared steering helpers, and Chase hands over to JumpAgain once the player is under the boss.
 */
using System;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Idles five frames, then holds right until the boss object wakes, within the default
    /// 3000-frame limit.
    /// </summary>
    static BossInitiator EnterArena(string scene)
    {
        Game.Start(scene);
        Game.Type("5");
        var arena = Game.Find<BossInitiator>();
        Game.Until("right", () => arena.boss.activeSelf);
        return arena;
    }

    // Jumps again once landed, letting go of Jump in between.
    static string JumpAgain()
    {
        var player = Game.Player;
        // The airborne behaviours are excluded as well as requiring touchingGround, so a jump is
        // only pressed from the ground.
        var landed = player.touchingGround && player.currentBehavior != MomentumPlatforming.sonicBehavior.AIRBORNRIGHT && player.currentBehavior != MomentumPlatforming.sonicBehavior.AIRBORNLEFT;
        return landed && Engine.frame % 2 == 0 ? "jump" : "";
    }

    // Keeps under the boss and jumps at it from the ground beneath it.
    static string Chase(Transform boss)
    {
        var dx = boss.position.x - Game.Player.transform.position.x;
        // For example, dx 1.2 gives "right", and dx -0.1 falls within 0.3 and jumps.
        return Math.Abs(dx) < 0.3f ? JumpAgain() : dx > 0 ? "right" : "left";
    }

    [Fact]
    public void EnteringAnArenaClosesTheWallBehindSwapsTheMusicAndWakesTheBoss()
    {
        Game.Start("Emerald Hill Zone Act 2");
        Game.Type("5");
        var arena = Game.Find<BossInitiator>();
        // Boss, wall and boss music all start inactive.
        Assert.False(arena.boss.activeSelf || arena.leftBossWall.activeSelf || arena.bossMusic.activeSelf);
        Game.Until("right", () => arena.boss.activeSelf, 200);
        Assert.True(arena.leftBossWall.activeSelf && arena.bossMusic.activeSelf && !arena.normalMusic.activeSelf);
        // The closed wall must stop the walk back left before x falls to 6.5.
        Game.Until("left", () => Game.Player.leftBlocked, 200);
        Assert.True(Game.Player.transform.position.x > 6.5f);
    }

    [Fact]
    public void TheEggmobilePatrolsFiresAtThePlayerAndAfterItsHitsRisesDefeated()
    {
        var arena = EnterArena("Emerald Hill Zone Act 2");
        var boss = Game.Find<BossFight>();
        // Waits without input until the boss logs its first shot.
        Game.Until("", () => Engine.printed.Contains("Fired a projectile!"), 300);
        Assert.True(boss.bossRB.velocity.x < 0);
        Game.Type("1");
        // One frame later the projectile is moving left, as the boss was.
        Assert.True(Game.Find<ProjectileFunctions>().projectileRB.velocity.x < 0);
        Game.Until(() => Chase(boss.transform), () => boss.defeated);
        Assert.Equal(boss.hitsToDestroy, boss.hitsLanded);
        Assert.False(arena.bossMusic.activeSelf);
        var y = boss.transform.position.y;
        Game.Type("30");
        // Thirty idle frames must lift the defeated boss more than 0.4.
        Assert.True(boss.transform.position.y > y + 0.4f);
        Assert.False(boss.victoryClipPlayed);
        Game.Until("", () => boss.victoryClipPlayed, 90);
    }

    [Fact]
    public void TheEggmobileTakesNoHitWithinItsCooldown()
    {
        EnterArena("Emerald Hill Zone Act 2");
        var boss = Game.Find<BossFight>();
        Game.Until(() => Chase(boss.transform), () => boss.hitsLanded == 1);
        var frames = 0;
        // The ++frames > 0 part is always true, so frames counts every check, giving one more than
        // the frames run.
        Game.Until(() => Chase(boss.transform), () => ++frames > 0 && boss.hitsLanded == 2);
        // Each cooldown second is counted as 60 frames.
        Assert.True(frames >= boss.hitCountdown * 60);
    }

    [Fact]
    public void TheMuncherJumpsUnderThePlayerLosesAHitpointPerCurledHitAndExplodesIntoTheEnding()
    {
        EnterArena("Emerald Hill Zone Act 3");
        var muncher = Game.Find<MuncherBossFunctions>();
        var player = Game.Player;
        Game.Type("60");
        Game.Until("", () => muncher.goingUp && muncher.transform.position.y < -0.9f, 300);
        // The muncher rises at exactly the player's x.
        Assert.Equal(player.transform.position.x, muncher.transform.position.x);
        // A single curled hit takes one of the three hitpoints.
        Game.Until(JumpAgain, () => muncher.bossHitpoints < 3, 200);
        Assert.Equal(2, muncher.bossHitpoints);
        Assert.True(player.balledCollider.enabled);
        Game.Until(JumpAgain, () => muncher.bossHitpoints == 0, 1200);
        Assert.Equal(MuncherBossFunctions.muncherBossAction.EXPLODE, muncher.currentAction);
        // Unity's bool test on the component turns false once the muncher is destroyed.
        Game.Until("", () => !muncher, 200);
        var ruby = Game.Find<AbductionRuby>();
        Assert.False(ruby.GetComponent<SpriteRenderer>().enabled);
        Game.Type("70");
        Assert.True(ruby.GetComponent<SpriteRenderer>().enabled);
        Game.Until("", () => ruby.warp.transform.localScale.x > 1, 200);
        Game.Until("", () => Engine.sceneName == "Ending", 400);
    }
}
