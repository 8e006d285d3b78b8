/*
 * Makes the MomentumPlatforming on the same object fly while its state is AERIALABILITYRIGHT or
 * AERIALABILITYLEFT. It swaps the circle collider for the capsule and writes the velocity directly
 * from the directional speed and currentFlightLift. Jump sets the lift only while flight time
 * remains; once it is gone, the lift decays. Steering against the motion bleeds speed until the
 * direction state flips. Landing refills the timer, zeroes the lift and sets the matching STILL
 * state.
 */
using UnityEngine;
using static MomentumPlatforming;

public class Flight : MonoBehaviour
{
    /// <summary>
    /// These lift values are written straight into vertical velocity: neutral while Jump is
    /// released, rising after a Jump press.
    /// </summary>
    public float neutralFlightLift;
    public float risingFlightLift;
    public float currentFlightLift;
    public float timeToFly;
    public float flightTimeRemaining;
    public float flightTopSpeed;
    public float horizontalInput;

    // Start is called before the first frame update
    void Start()
    {
        // The timer starts full and is refilled only on landing.
        flightTimeRemaining = timeToFly;
    }

    // Update is called once per frame
    void Update()
    {
        // GetAxis is smoothed, so horizontalInput reads exactly zero only once the input has fully
        // settled.
        horizontalInput = Input.GetAxis("Horizontal");

        if (GetComponent<MomentumPlatforming>().currentBehavior == sonicBehavior.AERIALABILITYRIGHT)
        {
            // Switches to the capsule collider the first time the circle is found enabled. This
            // class never switches back.
            if (GetComponent<CircleCollider2D>().enabled == true)
            {
                GetComponent<CircleCollider2D>().enabled = false;
                GetComponent<CapsuleCollider2D>().enabled = true;
            }

            GetComponent<MomentumPlatforming>().ChangeAnimationState("Flying");
            GetComponent<SpriteRenderer>().flipX = false;

            if (flightTimeRemaining > 0)
            {
                flightTimeRemaining -= Time.deltaTime;
                // Down and Up fire on single frames, so the lift keeps the last value set while
                // Jump is held or left alone.
                if (Input.GetButtonDown("Jump"))
                {
                    currentFlightLift = risingFlightLift;
                }

                if (Input.GetButtonUp("Jump"))
                {
                    currentFlightLift = neutralFlightLift;
                }
            }

            // After the timer runs out, the lift falls by 1 per second until it reaches zero or
            // just below. For example, a rising lift of 3 reaches zero in about 3 seconds.
            if (flightTimeRemaining <= 0)
            {
                if (currentFlightLift > 0)
                {
                    currentFlightLift -= Time.deltaTime;
                }
            }

            // Speeds up only while holding right and below flightTopSpeed. Overshoot is clamped a
            // few lines down.
            if (GetComponent<MomentumPlatforming>().currentRightSpeed < flightTopSpeed && horizontalInput > 0)
            {
                GetComponent<MomentumPlatforming>().currentRightSpeed += Time.deltaTime * (GetComponent<MomentumPlatforming>().acceleration);
            }

            // With no input, speed bleeds at 1.1 times deceleration, which is 11 per second for a
            // deceleration of 10.
            if (horizontalInput == 0 && GetComponent<MomentumPlatforming>().currentRightSpeed > 0)
            {
                GetComponent<MomentumPlatforming>().currentRightSpeed -= Time.deltaTime * (GetComponent<MomentumPlatforming>().deceleration * 1.1f);
            }

            // Holding left brakes at 2.2 times deceleration. Once currentRightSpeed goes negative
            // the state becomes AERIALABILITYLEFT, and the left block below then runs in this same
            // frame.
            if (horizontalInput < 0 && GetComponent<MomentumPlatforming>().currentRightSpeed > 0)
            {
                GetComponent<MomentumPlatforming>().currentRightSpeed -= Time.deltaTime * (GetComponent<MomentumPlatforming>().deceleration * 2.2f);
                if (GetComponent<MomentumPlatforming>().currentRightSpeed < 0)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.AERIALABILITYLEFT;
                }
            }

            if (GetComponent<MomentumPlatforming>().currentRightSpeed > flightTopSpeed)
            {
                GetComponent<MomentumPlatforming>().currentRightSpeed = flightTopSpeed;
            }

            // Setting velocity outright overrides gravity and other forces for as long as this
            // state lasts.
            GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(GetComponent<MomentumPlatforming>().currentRightSpeed, currentFlightLift);

            // Landing ends the flight and readies the next one.
            if (GetComponent<MomentumPlatforming>().touchingGround)
            {
                flightTimeRemaining = timeToFly;
                currentFlightLift = 0;
                GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.STILLRIGHT;
            }
        }

        // This mirrors the block above: the sprite is flipped and velocity x is the negative of
        // currentLeftSpeed.
        if (GetComponent<MomentumPlatforming>().currentBehavior == sonicBehavior.AERIALABILITYLEFT)
        {
            if (GetComponent<CircleCollider2D>().enabled == true)
            {
                GetComponent<CircleCollider2D>().enabled = false;
                GetComponent<CapsuleCollider2D>().enabled = true;
            }

            GetComponent<MomentumPlatforming>().ChangeAnimationState("Flying");
            GetComponent<SpriteRenderer>().flipX = true;

            if (flightTimeRemaining > 0)
            {
                flightTimeRemaining -= Time.deltaTime;
                if (Input.GetButtonDown("Jump"))
                {
                    currentFlightLift = risingFlightLift;
                }

                if (Input.GetButtonUp("Jump"))
                {
                    currentFlightLift = neutralFlightLift;
                }
            }

            if (flightTimeRemaining <= 0)
            {
                if (currentFlightLift > 0)
                {
                    currentFlightLift -= Time.deltaTime;
                }
            }

            if (GetComponent<MomentumPlatforming>().currentLeftSpeed < flightTopSpeed && horizontalInput < 0)
            {
                GetComponent<MomentumPlatforming>().currentLeftSpeed += Time.deltaTime * (GetComponent<MomentumPlatforming>().acceleration);
            }

            if (horizontalInput == 0 && GetComponent<MomentumPlatforming>().currentLeftSpeed > 0)
            {
                GetComponent<MomentumPlatforming>().currentLeftSpeed -= Time.deltaTime * (GetComponent<MomentumPlatforming>().deceleration * 1.1f);
            }

            // Holding right brakes at 2.2 times deceleration. A negative currentLeftSpeed switches
            // the state to AERIALABILITYRIGHT, which is handled on the next Update because the
            // right block has already run this frame.
            if (horizontalInput > 0 && GetComponent<MomentumPlatforming>().currentLeftSpeed > 0)
            {
                GetComponent<MomentumPlatforming>().currentLeftSpeed -= Time.deltaTime * (GetComponent<MomentumPlatforming>().deceleration * 2.2f);
                if (GetComponent<MomentumPlatforming>().currentLeftSpeed < 0)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.AERIALABILITYRIGHT;
                }
            }

            if (GetComponent<MomentumPlatforming>().currentLeftSpeed > flightTopSpeed)
            {
                GetComponent<MomentumPlatforming>().currentLeftSpeed = flightTopSpeed;
            }

            // A positive currentLeftSpeed is negated here to give leftward motion, with
            // currentFlightLift as the vertical velocity.
            GetComponent<MomentumPlatforming>().sonicRB.velocity = new Vector2(-GetComponent<MomentumPlatforming>().currentLeftSpeed, currentFlightLift);

            if (GetComponent<MomentumPlatforming>().touchingGround)
            {
                flightTimeRemaining = timeToFly;
                currentFlightLift = 0;
                GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.STILLLEFT;
            }
        }
    }
}
