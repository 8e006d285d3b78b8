/*
 * Drives a character's glide and wall-climb by reading and writing the movement state held on a
 * MomentumPlatforming component on the same object. Each frame, Update checks whether that
 * component's currentBehavior is the right- or left-facing aerial-ability state and, if so, uses
 * currentAbility to pick gliding or climbing. Gliding sets the rigidbody velocity from the stored
 * horizontal speed and a fixed lift. It hands control back by rewriting currentBehavior when Jump
 * is released or ground is touched. Hitting a wall on the right switches to climbing, and climbing
 * returns to gliding on a jump, on ground contact or once the wall is gone.
 */
using UnityEngine;

public class GlidingAndClimbing : MonoBehaviour
{
    /// <summary>
    /// The two modes the aerial-ability states can run in; the right-facing branch handles both,
    /// while the left-facing branch only handles gliding.
    /// </summary>
    public enum knucklesAbility { GLIDING, CLIMBING }
    /// <summary>
    /// Written straight into the vertical velocity every gliding frame, so its sign sets the
    /// direction: a negative value sinks the character at a steady rate.
    /// </summary>
    public float glideLift;
    /// <summary>
    /// Used as the vertical velocity while down is held, with no sign change, so it has to be
    /// negative for the character to move down the wall.
    /// </summary>
    public float climbDownSpeed;
    /// <summary>
    /// Vertical velocity while up is held on a wall; a positive value moves the character up.
    /// </summary>
    public float climbUpSpeed;
    /// <summary>
    /// Upper bound checked before each acceleration step, so the speed can pass it by at most one
    /// frame's worth of acceleration.
    /// </summary>
    public float glideTopSpeed;
    /// <summary>
    /// Kept between frames and only read while currentBehavior is an aerial-ability state, so a
    /// value left from an earlier glide or climb carries into the next one.
    /// </summary>
    public knucklesAbility currentAbility;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Every GetComponent call looks up a sibling component on this object, so
        // MomentumPlatforming, SpriteRenderer, CircleCollider2D and CapsuleCollider2D must all be
        // present or these lines throw.
        if (GetComponent<MomentumPlatforming>().currentBehavior == MomentumPlatforming.sonicBehavior.AERIALABILITYRIGHT)
        {
            if (currentAbility == knucklesAbility.GLIDING)
            {
                GetComponent<MomentumPlatforming>().ChangeAnimationState("Gliding");

                // Acceleration only applies while not steering left and before the top speed is
                // reached; e.g. acceleration 10 at 50 fps adds 0.2 per frame, so with
                // glideTopSpeed 8 a speed of 7.9 becomes 8.1 and then stops growing.
                if (GetComponent<MomentumPlatforming>().currentRightSpeed <= glideTopSpeed && GetComponent<MomentumPlatforming>().horizontalInput >= 0)
                {
                    GetComponent<MomentumPlatforming>().currentRightSpeed += Time.deltaTime * GetComponent<MomentumPlatforming>().acceleration;
                }
                if (GetComponent<MomentumPlatforming>().horizontalInput < 0)
                {
                    // Steering against the glide bleeds speed; e.g. deceleration 20 at 50 fps
                    // takes 0.4 per frame, so a speed of 0.3 becomes -0.1 and the turn below
                    // happens.
                    GetComponent<MomentumPlatforming>().currentRightSpeed -= Time.deltaTime * GetComponent<MomentumPlatforming>().deceleration;
                    if (GetComponent<MomentumPlatforming>().currentRightSpeed < 0)
                    {
                        // A negative right speed turns the glide around; only the behavior and the
                        // sprite flip change, so the left glide starts from whatever
                        // currentLeftSpeed already holds, and the rest of this branch still runs
                        // this frame with the negative speed.
                        GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.AERIALABILITYLEFT;
                        GetComponent<SpriteRenderer>().flipX = true;
                    }
                }

                // Velocity is overwritten every frame, so the vertical speed is reset to glideLift
                // instead of building up across frames, and the x speed follows currentRightSpeed
                // exactly.
                GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(GetComponent<MomentumPlatforming>().currentRightSpeed, glideLift);

                // Releasing Jump ends the glide and drops to the plain airborne state; the
                // collider swap only happens when the circle collider is the one enabled.
                if (Input.GetButtonUp("Jump"))
                {
                    if (GetComponent<CircleCollider2D>().enabled)
                    {
                        GetComponent<CircleCollider2D>().enabled = false;
                        GetComponent<CapsuleCollider2D>().enabled = true;
                    }
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Still");
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.AIRBORNRIGHT;
                }

                // Landing with no horizontal input; the enterJumpBallPeriod test keeps ground
                // contact from counting as a landing while that timer, set to 0.5 by a wall jump,
                // is still positive.
                if (GetComponent<MomentumPlatforming>().horizontalInput == 0 && GetComponent<MomentumPlatforming>().touchingGround && GetComponent<MomentumPlatforming>().enterJumpBallPeriod <= 0)
                {
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = true;

                    // An exact zero speed picks standing still; any other value goes on to the
                    // slope checks.
                    if (GetComponent<MomentumPlatforming>().currentRightSpeed == 0)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Still");
                        GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.STILLRIGHT;
                    }
                    else
                    {
                        // The slope flags choose the ground state: ground sloping down to the left
                        // means moving right is uphill. When both flags are set, or the speed is
                        // negative, none of these three matches and currentBehavior stays as it
                        // is, though Walk or Run is still set below.
                        if (GetComponent<MomentumPlatforming>().currentRightSpeed > 0 && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.LEVELMOVINGRIGHT;
                        }
                        if (GetComponent<MomentumPlatforming>().currentRightSpeed > 0 && GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.UPHILLMOVINGRIGHT;
                        }
                        if (GetComponent<MomentumPlatforming>().currentRightSpeed > 0 && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.DOWNHILLMOVINGRIGHT;
                        }

                        // The animation threshold is shared by all landing paths; e.g. with
                        // minSpeedForFastRunAnimation 6, a speed of 4 shows Walk and a speed of 6
                        // shows Run.
                        if (GetComponent<MomentumPlatforming>().currentRightSpeed < GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                        {
                            GetComponent<MomentumPlatforming>().ChangeAnimationState("Walk");
                        }
                        if (GetComponent<MomentumPlatforming>().currentRightSpeed >= GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                        {
                            GetComponent<MomentumPlatforming>().ChangeAnimationState("Run");
                        }
                    }
                }

                // Holding right on landing picks the ground state from the slope flags alone,
                // whatever the current speed is.
                if (GetComponent<MomentumPlatforming>().horizontalInput > 0 && GetComponent<MomentumPlatforming>().touchingGround && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight && GetComponent<MomentumPlatforming>().enterJumpBallPeriod <= 0)
                {
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = true;
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.LEVELMOVINGRIGHT;

                    if (GetComponent<MomentumPlatforming>().currentRightSpeed < GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Walk");
                    }
                    if (GetComponent<MomentumPlatforming>().currentRightSpeed >= GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Run");
                    }
                }
                // Unlike the level and uphill checks, this one does not test enterJumpBallPeriod,
                // so ground contact on a downward-right slope switches state while that timer is
                // still running.
                if (GetComponent<MomentumPlatforming>().horizontalInput > 0 && GetComponent<MomentumPlatforming>().touchingGround && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                {
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = true;
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.DOWNHILLMOVINGRIGHT;

                    if (GetComponent<MomentumPlatforming>().currentRightSpeed < GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Walk");
                    }
                    if (GetComponent<MomentumPlatforming>().currentRightSpeed >= GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Run");
                    }
                }
                if (GetComponent<MomentumPlatforming>().horizontalInput > 0 && GetComponent<MomentumPlatforming>().touchingGround && GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight && GetComponent<MomentumPlatforming>().enterJumpBallPeriod <= 0)
                {
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = true;
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.UPHILLMOVINGRIGHT;

                    if (GetComponent<MomentumPlatforming>().currentRightSpeed < GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Walk");
                    }
                    if (GetComponent<MomentumPlatforming>().currentRightSpeed >= GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Run");
                    }
                }
                // The wall check runs after the landing checks, so it can set CLIMBING even in a
                // frame where currentBehavior was just changed to a ground state; climbing code
                // only runs once currentBehavior is AERIALABILITYRIGHT again.
                if (GetComponent<MomentumPlatforming>().rightBlocked)
                {
                    currentAbility = knucklesAbility.CLIMBING;
                }
            }
            else if (currentAbility == knucklesAbility.CLIMBING)
            {
                // Exactly one of these three tests matches a given input, and each sets the x
                // velocity to 0, holding the character against the wall.
                if (GetComponent<MomentumPlatforming>().verticalInput == 0)
                {
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Climb Idle");
                    GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(0, 0);
                }
                if (GetComponent<MomentumPlatforming>().verticalInput < 0)
                {
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Climb Down");
                    GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(0, climbDownSpeed);
                }
                if (GetComponent<MomentumPlatforming>().verticalInput > 0)
                {
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Climb Up");
                    GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(0, climbUpSpeed);
                }

                // Jumping off the wall enters the balled state: the 0.5 timer holds off the
                // gliding landing checks, the collider swap is the reverse of a landing, and x
                // keeps the 0 set just above, so the jump goes straight up at jumpPower.
                if (Input.GetButtonDown("Jump"))
                {
                    GetComponent<MomentumPlatforming>().enterJumpBallPeriod = 0.5f;
                    // The sound plays at the main camera's position at full volume, so a camera
                    // tagged as main must exist.
                    AudioSource.PlayClipAtPoint(GetComponent<MomentumPlatforming>().jumpSound, Camera.main.transform.position, 1f);
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = true;
                    GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(GetComponent<MomentumPlatforming>().sonicRB.velocity.x, GetComponent<MomentumPlatforming>().jumpPower);
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Jump");
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.AIRBORNRIGHT;
                    currentAbility = knucklesAbility.GLIDING;
                }

                // These two checks run after the jump branch in the same frame, so if the
                // character is on the ground or no longer blocked on the right, STILLRIGHT
                // replaces the AIRBORNRIGHT a jump just set; either way the ability returns to
                // GLIDING for the next aerial ability.
                if (GetComponent<MomentumPlatforming>().touchingGround)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.STILLRIGHT;
                    currentAbility = knucklesAbility.GLIDING;
                }
                if (!GetComponent<MomentumPlatforming>().rightBlocked)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.STILLRIGHT;
                    currentAbility = knucklesAbility.GLIDING;
                }
            }
        }

        // A separate if rather than an else, so a right glide that turned left above is handled by
        // this branch in the same frame, while a left glide that turns right here is only picked
        // up by the right branch on the next frame.
        if (GetComponent<MomentumPlatforming>().currentBehavior == MomentumPlatforming.sonicBehavior.AERIALABILITYLEFT)
        {
            if (currentAbility == knucklesAbility.GLIDING)
            {
                GetComponent<MomentumPlatforming>().ChangeAnimationState("Gliding");

                // Mirror of the right glide: currentLeftSpeed holds a positive magnitude and grows
                // while input is zero or leftward.
                if (GetComponent<MomentumPlatforming>().currentLeftSpeed <= glideTopSpeed && GetComponent<MomentumPlatforming>().horizontalInput <= 0)
                {
                    GetComponent<MomentumPlatforming>().currentLeftSpeed += Time.deltaTime * GetComponent<MomentumPlatforming>().acceleration;
                }
                if (GetComponent<MomentumPlatforming>().horizontalInput > 0)
                {
                    GetComponent<MomentumPlatforming>().currentLeftSpeed -= Time.deltaTime * GetComponent<MomentumPlatforming>().deceleration;
                    if (GetComponent<MomentumPlatforming>().currentLeftSpeed < 0)
                    {
                        GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.AERIALABILITYRIGHT;
                        GetComponent<SpriteRenderer>().flipX = false;
                    }
                }

                // The stored left speed is negated to get the leftward x velocity; e.g.
                // currentLeftSpeed 5 gives a velocity of (-5, glideLift).
                GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(-GetComponent<MomentumPlatforming>().currentLeftSpeed, glideLift);

                if (Input.GetButtonUp("Jump"))
                {
                    if (GetComponent<CircleCollider2D>().enabled)
                    {
                        GetComponent<CircleCollider2D>().enabled = false;
                        GetComponent<CapsuleCollider2D>().enabled = true;
                    }
                    GetComponent<MomentumPlatforming>().ChangeAnimationState("Still");
                    GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.AIRBORNLEFT;
                }
                // Unlike the right branch, any input at or below zero counts here, so holding left
                // while touching ground also lands, and no checks for holding a direction follow.
                if (GetComponent<MomentumPlatforming>().horizontalInput <= 0 && GetComponent<MomentumPlatforming>().touchingGround && GetComponent<MomentumPlatforming>().enterJumpBallPeriod <= 0)
                {
                    GetComponent<MomentumPlatforming>().balledCollider.enabled = false;
                    GetComponent<MomentumPlatforming>().normalCollider.enabled = true;

                    if (GetComponent<MomentumPlatforming>().currentLeftSpeed == 0)
                    {
                        GetComponent<MomentumPlatforming>().ChangeAnimationState("Still");
                        GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.STILLLEFT;
                        return;
                    }
                    else
                    {
                        // Mirror of the right slope table: ground sloping down to the left makes
                        // leftward motion downhill, and as on the right, having both flags set
                        // leaves currentBehavior unchanged.
                        if (GetComponent<MomentumPlatforming>().currentLeftSpeed > 0 && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.LEVELMOVINGLEFT;
                        }
                        if (GetComponent<MomentumPlatforming>().currentLeftSpeed > 0 && GetComponent<MomentumPlatforming>().groundSlopesDownLeft && !GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.DOWNHILLMOVINGLEFT;
                        }
                        if (GetComponent<MomentumPlatforming>().currentLeftSpeed > 0 && !GetComponent<MomentumPlatforming>().groundSlopesDownLeft && GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                        {
                            GetComponent<MomentumPlatforming>().currentBehavior = MomentumPlatforming.sonicBehavior.UPHILLMOVINGLEFT;
                        }
                        if (GetComponent<MomentumPlatforming>().currentLeftSpeed < GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                        {
                            GetComponent<MomentumPlatforming>().ChangeAnimationState("Walk");
                        }
                        if (GetComponent<MomentumPlatforming>().currentLeftSpeed >= GetComponent<MomentumPlatforming>().minSpeedForFastRunAnimation)
                        {
                            GetComponent<MomentumPlatforming>().ChangeAnimationState("Run");
                        }
                    }
                }
            }
        }
    }
}
