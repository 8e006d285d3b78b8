/*
 * Plays Act 1 as Tails or Knuckles and checks each one's ability in the air: Tails's flight, and
 * Knuckles's glide, turn, drop and wall climb. Each test picks its character on the select screen
 * through PlayActOneAs. It then steers with lines of held keys and an optional frame count, and
 * waits with Game.Until for a state before it checks positions, behaviours and animator states.
 */
using UnityEngine;
using Xunit;
using static MomentumPlatforming;

public class AbilityTests
{
    // Picks the character that many steps down the select screen and plays Act 1 with it.
    static MomentumPlatforming PlayActOneAs(int stepsDown)
    {
        Game.Start("Character Select Screen");
        for (var i = 0; i < stepsDown; i++)
        {
            // Each step is a frame of down and then a frame with nothing held, so down is let go
            // between steps.
            Game.Type("down", "1");
        }
        // Jump confirms the choice, and the 405 idle frames after it pass before the level's
        // player is read.
        Game.Type("jump", "400", "5");
        return Game.Player;
    }

    [Fact]
    public void TailsFliesRisingWhileJumpIsHeldSteersSinksWhenSpentAndLandsStill()
    {
        var tails = PlayActOneAs(1);
        var flight = tails.GetComponent<Flight>();
        // Jump is pressed, let go for 10 frames and pressed again. Input reports a button down
        // only on the frame it goes from not held to held, so the release is what lets the second
        // press, in the air, start the flight.
        Game.Type("right 30", "right jump", "right 10", "right jump 30");
        Assert.Equal(sonicBehavior.AERIALABILITYRIGHT, tails.currentBehavior);
        Assert.Equal("Flying", tails.GetComponent<Animator>().state);
        var y = tails.transform.position.y;
        // Holding jump for 30 frames must lift Tails more than 0.8 units, and the next 20 frames
        // without it must lower him.
        Game.Type("right jump 30");
        Assert.True(tails.transform.position.y > y + 0.8f);
        y = tails.transform.position.y;
        Game.Type("right 20");
        Assert.True(tails.transform.position.y < y);
        Game.Type("left 60");
        Assert.Equal(sonicBehavior.AERIALABILITYLEFT, tails.currentBehavior);
        Assert.True(tails.GetComponent<SpriteRenderer>().flipX);
        // Flies left until the flight time is spent; after that, holding jump for 20 frames must
        // still leave him more than 0.1 lower.
        Game.Until("left", () => flight.flightTimeRemaining <= 0);
        y = tails.transform.position.y;
        Game.Type("left jump 20");
        Assert.True(tails.transform.position.y < y - 0.1f);
        // Waits up to 1200 idle frames for the landing; one frame later he stands facing left with
        // no horizontal velocity.
        Game.Until("", () => tails.touchingGround, 1200);
        Game.Type("1");
        Assert.Equal(sonicBehavior.STILLLEFT, tails.currentBehavior);
        Assert.Equal(0, tails.sonicRB.velocity.x);
    }

    [Fact]
    public void KnucklesGlidesTurnsFallsLandsRunningAndClimbsAWall()
    {
        var knuckles = PlayActOneAs(2);
        var climbing = knuckles.GetComponent<GlidingAndClimbing>();
        // The same press, release and press pattern, after a 60-frame run, starts the glide, which
        // moves right and down at once.
        Game.Type("right 60", "right jump", "right 10", "right jump 20");
        Assert.Equal(sonicBehavior.AERIALABILITYRIGHT, knuckles.currentBehavior);
        Assert.Equal("Gliding", knuckles.GetComponent<Animator>().state);
        Assert.True(knuckles.sonicRB.velocity.x > 0 && knuckles.sonicRB.velocity.y < 0);
        // Holding left with jump turns the glide within 60 frames; the next line keeps left but
        // lets jump go, which ends the glide as a plain left fall.
        Game.Until("left jump", () => knuckles.currentBehavior == sonicBehavior.AERIALABILITYLEFT, 60);
        Assert.True(knuckles.GetComponent<SpriteRenderer>().flipX);
        Game.Type("left");
        Assert.Equal(sonicBehavior.AIRBORNLEFT, knuckles.currentBehavior);
        Game.Until("left", () => knuckles.touchingGround);
        Game.Type("left");
        Assert.Equal(sonicBehavior.LEVELMOVINGLEFT, knuckles.currentBehavior);

        // Past x 47, a jump and a second press in the air reach the wall; climbing means the wall
        // blocks him on the right and he is off the ground.
        Game.Until("right", () => knuckles.transform.position.x > 47);
        Game.Type("right jump", "right 10", "jump");
        Game.Until("jump", () => climbing.currentAbility == GlidingAndClimbing.knucklesAbility.CLIMBING);
        Assert.True(knuckles.rightBlocked && !knuckles.touchingGround);
        // Holding jump and up until the ability ends climbs over the top, more than 1.2 up, and
        // the ability reads GLIDING again.
        Game.Until("jump up", () => knuckles.currentBehavior != sonicBehavior.AERIALABILITYRIGHT);
        Assert.True(knuckles.transform.position.y - 0.2f > 1);
        Assert.Equal(GlidingAndClimbing.knucklesAbility.GLIDING, climbing.currentAbility);
        Game.Until("", () => knuckles.touchingGround);
        Game.Type("5", "jump", "10", "jump");
        Assert.Equal(GlidingAndClimbing.knucklesAbility.CLIMBING, climbing.currentAbility);
        // Holding jump and down instead climbs back down to the ground.
        Game.Until("jump down", () => knuckles.currentBehavior != sonicBehavior.AERIALABILITYRIGHT);
        Assert.True(knuckles.touchingGround);
        Assert.Equal(GlidingAndClimbing.knucklesAbility.GLIDING, climbing.currentAbility);
        // Climbs again and lets jump go for a frame; a new press must then lift him more than 0.5
        // in 15 frames.
        Game.Type("1", "jump", "10", "jump", "1");
        var y = knuckles.transform.position.y;
        Game.Type("jump", "15");
        Assert.True(knuckles.transform.position.y > y + 0.5f);
    }

    [Fact]
    public void KnucklesLandsRunningFromARightGlideUphillAndALeftGlideWithOrWithoutInput()
    {
        var knuckles = PlayActOneAs(2);
        // A right glide landed while still holding right and jump, on ground sloping down to the
        // left, must go on as an uphill run.
        Game.Until("right", () => knuckles.transform.position.x > 33);
        Game.Type("right jump", "right 10", "right jump");
        Game.Until("right jump", () => knuckles.touchingGround);
        Game.Type("right jump");
        Assert.True(knuckles.groundSlopesDownLeft);
        Assert.Equal(sonicBehavior.UPHILLMOVINGRIGHT, knuckles.currentBehavior);

        Game.Until("right", () => knuckles.rightBlocked);
        // Back from the wall, a left glide landed holding only jump runs downhill left; a second
        // left glide landed holding left runs uphill left.
        Game.Type("10", "left 20", "left jump", "left 10", "left jump 20");
        Assert.Equal(sonicBehavior.AERIALABILITYLEFT, knuckles.currentBehavior);
        Game.Until("jump", () => knuckles.touchingGround);
        Game.Type("jump");
        Assert.Equal(sonicBehavior.DOWNHILLMOVINGLEFT, knuckles.currentBehavior);
        Game.Type("left 20", "left jump", "left 10", "left jump");
        Game.Until("left jump", () => knuckles.touchingGround);
        Game.Type("left jump");
        Assert.Equal(sonicBehavior.UPHILLMOVINGLEFT, knuckles.currentBehavior);
    }
}
