/*
 * Runs a 2D side-scrolling player character as a state machine driven from Update. Each frame it
 * reads input, ticks its timers, senses ground, slope and wall contact through collider layer
 * checks, then runs the block for currentBehavior, which may switch to another behavior.
 * Horizontal motion is held as two magnitudes, currentRightSpeed and currentLeftSpeed, which each
 * block ramps toward a per-terrain top speed and writes into the Rigidbody2D's x velocity, negated
 * for leftward travel. Collision and trigger callbacks feed in hazards, ring pickups, enemy and
 * boss hits and the level goal, through the same shared fields that Injury, AddARing and
 * FinishStanding change. Ring, life and death bookkeeping updates two UI Text fields and an
 * external LivesFunctions counter, and loads a scene on death and at level end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MomentumPlatforming : MonoBehaviour
{

	/// <summary>
	/// The capsule and circle colliders are swapped by enabling one and disabling the other. Which
	/// one is enabled decides whether touching an enemy or boss hurts the player or hits it in
	/// OnCollisionEnter2D. Start overwrites any inspector value with the component found on this
	/// object.
	/// </summary>
	public CapsuleCollider2D normalCollider;
	public CircleCollider2D balledCollider;

	/// <summary>
	/// Foot sensor. Each frame its overlap with the Ground, Even Terrain, Left Hill and Right Hill
	/// layers sets touchingGround and the three terrain flags, each one independently.
	/// </summary>
	public BoxCollider2D footCollider;

	public Rigidbody2D sonicRB;

	/// <summary>
	/// Every mode the Update state machine can be in. All except DYING and PASSLEVEL come as
	/// RIGHT/LEFT pairs, one for each facing direction.
	/// </summary>
	public enum sonicBehavior
	{
		AIRBORNRIGHT, AIRBORNLEFT, STILLRIGHT, STILLLEFT, LEVELMOVINGRIGHT, LEVELMOVINGLEFT, DOWNHILLMOVINGRIGHT, DOWNHILLMOVINGLEFT, UPHILLMOVINGRIGHT, UPHILLMOVINGLEFT, INJUREDRIGHT, INJUREDLEFT, DYING, PASSLEVEL, DUCKINGRIGHT, DUCKINGLEFT, LEVELROLLINGRIGHT, LEVELROLLINGLEFT, UPHILLROLLINGRIGHT, UPHILLROLLINGLEFT, DOWNHILLROLLINGRIGHT, DOWNHILLROLLINGLEFT, SPINDASHRIGHT, SPINDASHLEFT, AERIALABILITYRIGHT, AERIALABILITYLEFT
	}

	/// <summary>
	/// Child objects whose BoxCollider2D acts as a side sensor. Touching the Ground layer sets
	/// rightBlocked or leftBlocked, which stops running or rolling toward that side.
	/// </summary>
	public GameObject rightCollider;
	public GameObject leftCollider;
	public bool rightBlocked;
	public bool leftBlocked;

	/// <summary>
	/// The speeds are treated as magnitudes. Right blocks write currentRightSpeed as positive x
	/// velocity, and left blocks write -currentLeftSpeed. The currentTop values are reassigned
	/// every frame from the level, downhill or uphill limit of the active behavior.
	/// </summary>
	public float currentRightSpeed;
	public float currentTopRightSpeed;
	public float currentLeftSpeed;
	public float currentTopLeftSpeed;
	public float currentSpeed;
	public float levelTopRightSpeed;
	public float downhillTopRightSpeed;
	public float uphillTopRightSpeed;
	public float levelTopLeftSpeed;
	public float downhillTopLeftSpeed;
	public float uphillTopLeftSpeed;
	/// <summary>
	/// Base rates, in speed units per second, that each state scales by its own factor. For
	/// example, downhill running accelerates at twice acceleration and uphill skidding brakes at
	/// 3.3 times deceleration.
	/// </summary>
	public float acceleration;
	public float deceleration;

	/// <summary>
	/// Gates the ground jump in Update. Ducking clears it, and FinishStanding or a spin-dash
	/// release sets it again.
	/// </summary>
	public bool canJump;
	public float jumpPower;

	public float spinDashCharge;

	/// <summary>
	/// Refreshed only while controlDisabled is false. While control is disabled, the state blocks
	/// keep seeing the values that were held when control was taken away.
	/// </summary>
	public float horizontalInput;
	public float verticalInput;
	public bool controlDisabled;

	public sonicBehavior currentBehavior;

	/// <summary>
	/// The running blocks treat level ground as both slope flags being false. groundIsLevel is only
	/// read by the rolling blocks. For rightward travel groundSlopesDownLeft means uphill, and for
	/// leftward travel it means downhill.
	/// </summary>
	public bool touchingGround;
	public bool groundIsLevel;
	public bool groundSlopesDownRight;
	public bool groundSlopesDownLeft;

	private Animator playerAnimator;
	private string currentState;

	/// <summary>
	/// A ground jump sets this to 0.5 seconds, and it counts down every frame. Landing checks that
	/// require it to be zero ignore the first half second after takeoff, while the foot sensor may
	/// still touch ground. The running blocks also hold off Walk and Run meanwhile, so the Jump
	/// animation stays.
	/// </summary>
	public float enterJumpBallPeriod;
	public float minSpeedForFastRunAnimation;

	/// <summary>
	/// ringsToLife counts rings since the last extra life or injury. ringDisableTimer blocks
	/// pickups after an injury. ringsToDrop and currentDropRingInt pace the rings scattered by the
	/// injured states.
	/// </summary>
	public int ringCount;
	public float ringDisableTimer;
	private bool ringsDisabled;
	public int ringsToDrop;
	public int currentDropRingInt;
	public GameObject droppableRing;
	/// <summary>
	/// Starts at 1 and changes sign with every dropped ring. This class only flips it.
	/// </summary>
	public int ringScatterDirection;
	public Text ringsText;
	public int ringsToLife;

	/// <summary>
	/// mercyInvincibilityLeft is the countdown itself. The hazard checks test the countdown, while
	/// enemy and boss contacts test hasMercyInvincibility, which Update clears once the countdown
	/// reaches zero.
	/// </summary>
	public bool hasMercyInvincibility;
	public float mercyInvincibilityPeriod;
	public float mercyInvincibilityLeft;

	/// <summary>
	/// knockedTimeRemaining restarts from knockPeriod on each injury. knockForce is the horizontal
	/// speed forced on the player while knocked into the air. deathTimer is counted down in DYING
	/// but never set in this class, so it starts from its inspector value.
	/// </summary>
	public float knockPeriod;
	public float knockedTimeRemaining;
	public float knockForce;
	public bool clickToInjure;
	public float deathTimer;
	public LivesFunctions livesCounter;
	public Text livesText;

	public bool ducked;

	/// <summary>
	/// currentSceneName is reloaded after a lost life. levelToCome is taken from the goal's
	/// nextLevel. levelEndTimer is counted down by PASSLEVEL before that scene loads.
	/// </summary>
	public string currentSceneName;
	public float levelEndTimer;
	public string levelToCome;

	/// <summary>
	/// All clips are played with AudioSource.PlayClipAtPoint at the main camera's position at full
	/// volume, so they do not depend on where the player is.
	/// </summary>
	public AudioClip jumpSound;

	[SerializeField] 
	private AudioClip ringCollectSound;

	[SerializeField] 
	private AudioClip ringLoseSound;

	[SerializeField] 
	private AudioClip dieSound;

	[SerializeField] 
	private AudioClip extraLifeSound;

	[SerializeField] 
	private AudioClip chargeSpinDash;

	[SerializeField] 
	private AudioClip releaseSpinDash;



	// Use this for initialization
	void Start ()
	{
		currentBehavior = sonicBehavior.STILLRIGHT;
		// The Animator is only looked up here, so ChangeAnimationState needs Start to have run.
		// The collider and Rigidbody lookups replace whatever the inspector assigned.
		normalCollider = gameObject.GetComponent<CapsuleCollider2D> ();
		balledCollider = gameObject.GetComponent<CircleCollider2D> ();
		footCollider = gameObject.GetComponent<BoxCollider2D> ();
		sonicRB = gameObject.GetComponent<Rigidbody2D> ();
		playerAnimator = gameObject.GetComponent<Animator> ();
		// The rings label starts from the inspector's ringCount. The lives label starts from the
		// LivesFunctions counter found just below.
		ringsText.text = "Rings: " + ringCount.ToString ();
		// All later life changes and lives labels go through this one LivesFunctions instance.
		livesCounter = FindObjectOfType<LivesFunctions> ();
		livesText.text = "Lives: " + livesCounter.displayLives ().ToString ();
		ringScatterDirection = 1;
		canJump = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Input is read first so every block below sees this frame's axes. Knockback, death and
		// the goal run freeze them at their last values.
		if (controlDisabled == false) {
			horizontalInput = Input.GetAxis ("Horizontal");
			verticalInput = Input.GetAxis ("Vertical");
		}
		// The flag is cleared on the first frame the countdown reaches zero or below.
		if (mercyInvincibilityLeft > 0) {
			mercyInvincibilityLeft -= Time.deltaTime;
		}
		if (mercyInvincibilityLeft <= 0) {
			hasMercyInvincibility = false;
		}

		// Touching the Hazardous Material layer hurts the player once mercy time is over. flipX
		// true means facing left, which passes right = true, so the knockback always pushes
		// against the facing direction. For example, facing right gives Injury(false), then
		// INJUREDLEFT, then a push toward -x.
		if (normalCollider.IsTouchingLayers (LayerMask.GetMask ("Hazardous Material")) && mercyInvincibilityLeft <= 0) {
			if (gameObject.GetComponent<SpriteRenderer> ().flipX == true) {
				Injury (true);
			} else {
				Injury (false);
			}
		}
		// The same test for the ball collider, since only one of the two body colliders is
		// normally enabled.
		if (balledCollider.IsTouchingLayers (LayerMask.GetMask ("Hazardous Material")) && mercyInvincibilityLeft <= 0) {
			if (gameObject.GetComponent<SpriteRenderer> ().flipX == true) {
				Injury (true);
			} else {
				Injury (false);
			}
		}

		if (ringDisableTimer > 0) {
			ringDisableTimer -= Time.deltaTime;
		}


		// Knocked toward -x. One ring spawns per frame, 0.2 above the player, until ringsToDrop is
		// reached. This block runs before the foot sensor, so touchingGround here is the previous
		// frame's value. It ends in STILLRIGHT because this state is entered while facing right.
		if (currentBehavior == sonicBehavior.INJUREDLEFT) {
			if (currentDropRingInt < ringsToDrop) {
				Instantiate (droppableRing, new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y + 0.2f), gameObject.transform.rotation);
				currentDropRingInt++;
				ringScatterDirection = -ringScatterDirection;
			}
			// Zeroing the target stops further spawns. Injury resets both counters on the next
			// hit.
			if (currentDropRingInt >= ringsToDrop) {
				ringsToDrop = 0;
			}
			if (knockedTimeRemaining > 0) {
				knockedTimeRemaining -= Time.deltaTime;
			}
			if (touchingGround == false) {
				sonicRB.velocity = new Vector2 (-knockForce, sonicRB.velocity.y);
			}
			// Control returns only when the player is both on the ground and out of knock time.
			// With knockPeriod 0.5 and a 0.3-second fall, it waits another 0.2 seconds grounded,
			// and this block sets no x velocity during that time.
			if (touchingGround == true && knockedTimeRemaining <= 0) {
				sonicRB.velocity = new Vector2 (0, 0);
				controlDisabled = false;
				currentBehavior = sonicBehavior.STILLRIGHT;
			}
		}

		// Mirror of INJUREDLEFT. The player is pushed toward +x and ends facing left.
		if (currentBehavior == sonicBehavior.INJUREDRIGHT) {
			if (currentDropRingInt < ringsToDrop) {
				Instantiate (droppableRing, new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y + 0.2f), gameObject.transform.rotation);
				currentDropRingInt++;
				ringScatterDirection = -ringScatterDirection;
			}
			if (currentDropRingInt >= ringsToDrop) {
				ringsToDrop = 0;
			}
			if (knockedTimeRemaining > 0) {
				knockedTimeRemaining -= Time.deltaTime;
			}
			if (touchingGround == false) {
				sonicRB.velocity = new Vector2 (knockForce, sonicRB.velocity.y);
			}
			if (touchingGround == true && knockedTimeRemaining <= 0) {
				sonicRB.velocity = new Vector2 (0, 0);
				controlDisabled = false;
				currentBehavior = sonicBehavior.STILLLEFT;
			}
		}

		// Once deathTimer runs out, one life is removed before the check. With one life left, the
		// check sees zero and goes to the Title Screen. Otherwise the current scene reloads.
		if (currentBehavior == sonicBehavior.DYING) {
			if (deathTimer > 0) {
				deathTimer -= Time.deltaTime;
			}
			if (deathTimer <= 0) {
				livesCounter.AlterLives (-1);

				if (livesCounter.displayLives () > 0) {
					Debug.Log ("Lost a life.");
					SceneManager.LoadScene (currentSceneName);
				}

				if (livesCounter.displayLives () <= 0) {
					Debug.Log ("Game Over");
					SceneManager.LoadScene ("Title Screen");
				}
			}
		}

		// The ground jump runs before foot sensing, so it uses last frame's touchingGround. It
		// keeps x velocity, sets y to jumpPower and switches to the ball collider, so enemies
		// touched mid-jump are hit rather than hurting the player. currentBehavior is not changed
		// here. The running block moves to airborne once touchingGround turns false.
		if (Input.GetButtonDown ("Jump") && touchingGround == true && canJump == true && controlDisabled == false) {
			enterJumpBallPeriod = 0.5f;
			AudioSource.PlayClipAtPoint (jumpSound, Camera.main.transform.position, 1f);
			normalCollider.enabled = false;
			balledCollider.enabled = true;
			sonicRB.velocity = new Vector2 (sonicRB.velocity.x, jumpPower); 
			ChangeAnimationState ("Jump");
		}
		if (enterJumpBallPeriod > 0) {
			enterJumpBallPeriod -= Time.deltaTime;
		}

		// Contact sensing sits after the jump and injury handling but before the state blocks, so
		// every movement block below sees this frame's contacts.
		if (footCollider.IsTouchingLayers (LayerMask.GetMask ("Ground"))) {
			touchingGround = true;
		} else {
			touchingGround = false;
		}
		if (footCollider.IsTouchingLayers (LayerMask.GetMask ("Even Terrain"))) {
			groundIsLevel = true;
		} else {
			groundIsLevel = false;
		}

		if (footCollider.IsTouchingLayers (LayerMask.GetMask ("Left Hill"))) {
			groundSlopesDownLeft = true;
		} else {
			groundSlopesDownLeft = false;
		}

		if (footCollider.IsTouchingLayers (LayerMask.GetMask ("Right Hill"))) {
			groundSlopesDownRight = true;
		} else {
			groundSlopesDownRight = false;
		}

		// The side sensors are read the same way, and their components are fetched every frame.
		if (rightCollider.GetComponent<BoxCollider2D> ().IsTouchingLayers (LayerMask.GetMask ("Ground"))) {
			rightBlocked = true;
		} else {
			rightBlocked = false;
		}

		if (leftCollider.GetComponent<BoxCollider2D> ().IsTouchingLayers (LayerMask.GetMask ("Ground"))) {
			leftBlocked = true;
		} else {
			leftBlocked = false;
		}

		// Falling into a Pit kills the player regardless of rings. The != DYING guard makes the
		// sound and state change happen once. Unlike the death in Injury, colliders and velocity
		// are left as they are.
		if (normalCollider.IsTouchingLayers (LayerMask.GetMask ("Pit")) && currentBehavior != sonicBehavior.DYING) {
			AudioSource.PlayClipAtPoint (dieSound, Camera.main.transform.position, 1f);
			controlDisabled = true;
			currentBehavior = sonicBehavior.DYING;
		}
		if (balledCollider.IsTouchingLayers (LayerMask.GetMask ("Pit")) && currentBehavior != sonicBehavior.DYING) {
			AudioSource.PlayClipAtPoint (dieSound, Camera.main.transform.position, 1f);
			controlDisabled = true;
			currentBehavior = sonicBehavior.DYING;
		}

		//Stationary
		if (currentBehavior == sonicBehavior.STILLRIGHT) {
			sonicRB.velocity = new Vector2 (0, sonicRB.velocity.y);
			if (touchingGround == false) {
				currentBehavior = sonicBehavior.AIRBORNRIGHT;
			}
			// Each ground type starts moving at half the uphill top speed; for example,
			// uphillTopRightSpeed 6 starts at 3. If both slope flags are true, or the right side
			// is blocked, no branch starts movement.
			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == false && rightBlocked == false) {
				currentRightSpeed = uphillTopRightSpeed / 2;
				currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
			}
			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == true && groundSlopesDownLeft == false && rightBlocked == false) {
				currentRightSpeed = uphillTopRightSpeed / 2;
				currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
			}
			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == true && rightBlocked == false) {
				currentRightSpeed = uphillTopRightSpeed / 2;
				gameObject.GetComponent<SpriteRenderer> ().flipX = true;
				currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
			}
			// STILLLEFT's block runs later in this frame, so holding left starts leftward movement
			// at once.
			if (horizontalInput < 0 && touchingGround == true) {
				gameObject.GetComponent<SpriteRenderer> ().flipX = true;
				currentBehavior = sonicBehavior.STILLLEFT;
			}
			// Clearing canJump makes a Jump press while ducked charge a spin dash instead of
			// jumping.
			if (verticalInput < 0 && touchingGround == true) {
				ChangeAnimationState ("Duck");
				canJump = false;
				currentBehavior = sonicBehavior.DUCKINGRIGHT;
			}
		}

		// Turning back to the right waits until the next frame, because the STILLRIGHT block has
		// already run.
		if (currentBehavior == sonicBehavior.STILLLEFT) {
			sonicRB.velocity = new Vector2 (0, sonicRB.velocity.y);
			if (touchingGround == false) {
				currentBehavior = sonicBehavior.AIRBORNLEFT;
			}
			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == false && leftBlocked == false) {
				currentLeftSpeed = uphillTopLeftSpeed / 2;
				currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
			}
			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == true && groundSlopesDownRight == false && leftBlocked == false) {
				currentLeftSpeed = uphillTopLeftSpeed / 2;
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
			}
			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == true && leftBlocked == false) {
				currentLeftSpeed = uphillTopLeftSpeed / 2;
				currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
			}
			if (horizontalInput > 0) {
				gameObject.GetComponent<SpriteRenderer> ().flipX = false;
				currentBehavior = sonicBehavior.STILLRIGHT;
			}
			// Ducking to the left also swaps to the ball collider. FinishStanding swaps it back.
			if (verticalInput < 0 && touchingGround == true) {
				ChangeAnimationState ("Sonic Duck");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				canJump = false;
				currentBehavior = sonicBehavior.DUCKINGLEFT;
			}
		}



		//Moving Right
		if (currentBehavior == sonicBehavior.AIRBORNRIGHT) {
			currentTopRightSpeed = uphillTopRightSpeed;
			if (horizontalInput > 0 && currentRightSpeed > currentTopRightSpeed) {
				currentRightSpeed -= Time.deltaTime * (deceleration / 3);
			}
			if (horizontalInput > 0 && currentRightSpeed < currentTopRightSpeed) {
				currentRightSpeed += Time.deltaTime * acceleration;
			}
			if (horizontalInput == 0 && currentRightSpeed > 0) {
				currentRightSpeed -= Time.deltaTime * (deceleration / 2);
			}
			if (currentRightSpeed > 0) {
				sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);
			}

			// Landing with no input swaps back to the body collider. The next state is chosen by
			// the slope flags and the leftover speed, and Walk or Run is picked against
			// minSpeedForFastRunAnimation.
			if (horizontalInput == 0 && touchingGround == true && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLRIGHT;
				} else {
					if (currentRightSpeed > 0 && groundSlopesDownLeft == false && groundSlopesDownRight == false) {
						currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
					}
					if (currentRightSpeed > 0 && groundSlopesDownLeft == true && groundSlopesDownRight == false) {
						currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
					}
					if (currentRightSpeed > 0 && groundSlopesDownLeft == false && groundSlopesDownRight == true) {
						currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
					}
					if (currentRightSpeed < minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Walk");
					}
					if (currentRightSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
			}
			// Landing while holding right enters the run state for the terrain underfoot, keeping
			// the air speed.
			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == false && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
				if (currentRightSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentRightSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == true) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
				if (currentRightSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentRightSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownLeft == true && groundSlopesDownRight == false && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
				if (currentRightSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentRightSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			// Reversing in the air brakes at full deceleration. Once the speed drops below zero,
			// the sprite flips and the state becomes AIRBORNLEFT. With speed 2 and deceleration
			// 10, that takes about 0.2 seconds.
			if (horizontalInput < 0 && touchingGround == false) {
				if (currentRightSpeed > 0) {
					currentRightSpeed -= Time.deltaTime * deceleration;
				}
				if (currentRightSpeed < 0) {
					currentTopRightSpeed = 0;
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					currentBehavior = sonicBehavior.AIRBORNLEFT;
				}
			}
			// Landing while holding left keeps the rightward run if speed remains, and that run's
			// block then skids it down. With no speed left, the player stands facing left.
			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == false) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentRightSpeed > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
					if (currentRightSpeed < minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Walk");
					}
					if (currentRightSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentRightSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLLEFT;
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
				}
			}

			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == true) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentRightSpeed > 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
					ChangeAnimationState ("Walk");
					if (currentRightSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentRightSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLLEFT;
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
				}
			}

			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownRight == true && groundSlopesDownLeft == false) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentRightSpeed > 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
					if (currentRightSpeed < minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Walk");
					}
					if (currentRightSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentRightSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLLEFT;
					ChangeAnimationState ("Still");
				}
			}

			// A fresh Jump press while in this state switches to the right-facing aerial ability
			// state.
			if (Input.GetButtonDown ("Jump")) {
				currentBehavior = sonicBehavior.AERIALABILITYRIGHT;
			}
		}

		// Mirror of AIRBORNRIGHT for leftward travel, using currentLeftSpeed and negated velocity.
		if (currentBehavior == sonicBehavior.AIRBORNLEFT) {
			currentTopLeftSpeed = uphillTopLeftSpeed;
			if (horizontalInput < 0 && currentLeftSpeed > currentTopLeftSpeed) {
				currentLeftSpeed -= Time.deltaTime * (deceleration / 3);
			}
			if (horizontalInput < 0 && currentLeftSpeed < currentTopLeftSpeed) {
				currentLeftSpeed += Time.deltaTime * acceleration;
			}
			if (horizontalInput == 0 && currentLeftSpeed > 0) {
				currentLeftSpeed -= Time.deltaTime * (deceleration / 2);
			}
			if (currentLeftSpeed > 0) {
				sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);
			}

			if (horizontalInput == 0 && touchingGround == true && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentLeftSpeed > 0) {
					if (groundSlopesDownLeft == false && groundSlopesDownRight == false) {
						currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
					}
					if (groundSlopesDownLeft == false && groundSlopesDownRight == true) {
						currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
					}
					if (groundSlopesDownLeft == true && groundSlopesDownRight == false) {
						currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
					}
					if (currentLeftSpeed < minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Walk");
					}
					if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentLeftSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}
			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == false && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
				if (currentLeftSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == true && groundSlopesDownRight == false && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
				if (currentLeftSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			if (horizontalInput < 0 && touchingGround == true && groundSlopesDownLeft == false && groundSlopesDownRight == true && enterJumpBallPeriod <= 0) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
				if (currentLeftSpeed < minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Walk");
				}
				if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
					ChangeAnimationState ("Run");
				}
			}

			// Reversing brakes currentLeftSpeed at full deceleration and turns right once it
			// reaches zero or below.
			if (horizontalInput > 0 && touchingGround == false) {
				if (currentLeftSpeed > 0) {
					currentLeftSpeed -= Time.deltaTime * deceleration;
				}
				if (currentLeftSpeed <= 0) {
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					currentTopLeftSpeed = 0;
					currentBehavior = sonicBehavior.AIRBORNRIGHT;
				}
			}

			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == false) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentLeftSpeed > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
					ChangeAnimationState ("Walk");
					if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentLeftSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLRIGHT;
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
				}
			}

			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == true && groundSlopesDownLeft == false) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentLeftSpeed > 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
					ChangeAnimationState ("Walk");
					if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentLeftSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLRIGHT;
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
				}
			}

			if (horizontalInput > 0 && touchingGround == true && groundSlopesDownRight == false && groundSlopesDownLeft == true) {
				balledCollider.enabled = false;
				normalCollider.enabled = true;
				if (currentLeftSpeed > 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
					ChangeAnimationState ("Walk");
					if (currentLeftSpeed >= minSpeedForFastRunAnimation) {
						ChangeAnimationState ("Run");
					}
				}
				if (currentLeftSpeed <= 0) {
					currentBehavior = sonicBehavior.STILLRIGHT;
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
				}
			}

			if (Input.GetButtonDown ("Jump")) {
				currentBehavior = sonicBehavior.AERIALABILITYLEFT;
			}
		}



		//Level Running Right
		if (currentBehavior == sonicBehavior.LEVELMOVINGRIGHT) {
			// Level running approaches levelTopRightSpeed at the base acceleration. Coasting
			// brakes at 1.1 times deceleration and skidding at 2.2 times. With deceleration 10 and
			// speed 11, coasting stops in 1 second and skidding in 0.5 seconds.
			currentTopRightSpeed = levelTopRightSpeed;
			if (touchingGround == true && horizontalInput > 0 && currentRightSpeed < currentTopRightSpeed) {
				currentRightSpeed += Time.deltaTime * acceleration;
			}
			if (currentRightSpeed > 0) {
				sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);
			}
			// Leaving the ground goes airborne unless left is held. Holding left in the air keeps
			// this state.
			if (touchingGround == false && horizontalInput >= 0) {
				currentBehavior = sonicBehavior.AIRBORNRIGHT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * deceleration * 1.1f;
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}

			// Touching a wall on the right zeroes both speed values and stands the player.
			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				currentBehavior = sonicBehavior.STILLRIGHT;
				ChangeAnimationState ("Still");
			}

			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownRight == true && groundSlopesDownLeft == false) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
			}
			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownRight == false && groundSlopesDownLeft == true) {
				currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
			}

			if (touchingGround == true && horizontalInput < 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * deceleration * 2.2f;
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}

			// The animation follows speed every frame, except during the jump period, when the
			// Jump animation keeps playing.
			if (currentRightSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentRightSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			// Holding down starts a roll at the current speed with the ball collider.
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.LEVELROLLINGRIGHT;
			}
		}



		//Level Running Left
		if (currentBehavior == sonicBehavior.LEVELMOVINGLEFT) {
			// Mirror of level running right, with the same 1.1 and 2.2 braking factors.
			currentTopLeftSpeed = levelTopLeftSpeed;
			if (touchingGround == true && horizontalInput < 0 && currentLeftSpeed < currentTopLeftSpeed) {
				currentLeftSpeed += Time.deltaTime * acceleration;
			}
			if (currentLeftSpeed > 0) {
				sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);
			}
			if (touchingGround == false && horizontalInput <= 0) {
				currentBehavior = sonicBehavior.AIRBORNLEFT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * deceleration * 1.1f;
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}

			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				ChangeAnimationState ("Still");
				currentBehavior = sonicBehavior.STILLLEFT;
			}

			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownRight == false && groundSlopesDownLeft == true) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
			}

			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownRight == true && groundSlopesDownLeft == false) {
				currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
			}

			if (touchingGround == true && horizontalInput > 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * deceleration * 2.2f;
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}
			if (currentLeftSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentLeftSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.LEVELROLLINGLEFT;
			}
		}



		//Downhill Running Right
		if (currentBehavior == sonicBehavior.DOWNHILLMOVINGRIGHT) {
			// Downhill doubles acceleration and halves coasting braking, so speed carries;
			// acceleration 8 gives 16 per second. Skidding uses 1.1 times deceleration.
			currentTopRightSpeed = downhillTopRightSpeed;
			if (touchingGround == true && horizontalInput > 0 && currentRightSpeed < currentTopRightSpeed) {
				currentRightSpeed += Time.deltaTime * acceleration * 2f;
			}
			if (currentRightSpeed > 0) {
				sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);
			}
			if (touchingGround == false && horizontalInput >= 0) {
				currentBehavior = sonicBehavior.AIRBORNRIGHT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * (deceleration / 2);
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}

			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				ChangeAnimationState ("Still");
				currentBehavior = sonicBehavior.STILLRIGHT;
			}

			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownRight == false && groundSlopesDownLeft == true) {
				currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
			}
			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownLeft == false && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
			}

			if (touchingGround == true && horizontalInput < 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * deceleration * 1.1f;
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}

			if (currentRightSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentRightSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.DOWNHILLROLLINGRIGHT;
				}
		}



		//Downhill Running Left
		if (currentBehavior == sonicBehavior.DOWNHILLMOVINGLEFT) {
			// Mirror of downhill running right.
			currentTopLeftSpeed = downhillTopLeftSpeed;
			if (touchingGround == true && currentLeftSpeed < currentTopLeftSpeed && horizontalInput < 0) {
				currentLeftSpeed += Time.deltaTime * acceleration * 2f;
			}
			if (currentLeftSpeed > 0) {
				sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);
			}
			if (touchingGround == false && horizontalInput <= 0) {
				currentBehavior = sonicBehavior.AIRBORNLEFT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * (deceleration / 2);
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}

			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				ChangeAnimationState ("Still");
				currentBehavior = sonicBehavior.STILLLEFT;
			}

			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownLeft == true && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
			}
			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownLeft == false && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
			}
			if (touchingGround == true && horizontalInput > 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * deceleration * 1.1f;
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}
			if (currentLeftSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentLeftSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.DOWNHILLROLLINGLEFT;
			}
		}



		//Uphill Running Right
		if (currentBehavior == sonicBehavior.UPHILLMOVINGRIGHT) {
			// The sprite is forced to face right every frame. Speed above the uphill cap bleeds at
			// half deceleration; with level top 10, uphill top 6 and deceleration 8, a player
			// holding right reaches 6 after 1 second. Below the cap it gains at half acceleration.
			// Coasting brakes at 2.2 times deceleration and skidding at 3.3 times.
			gameObject.GetComponent<SpriteRenderer> ().flipX = false;
			currentTopRightSpeed = uphillTopRightSpeed;
			if (touchingGround == true && horizontalInput > 0 && currentRightSpeed > currentTopRightSpeed) {
				currentRightSpeed -= Time.deltaTime * deceleration * 0.5f;
			}
			if (touchingGround == true && horizontalInput > 0 && currentRightSpeed < currentTopRightSpeed) {
				currentRightSpeed += Time.deltaTime * (acceleration / 2);
			}
			if (currentRightSpeed > 0) {
				sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);
			}
			if (touchingGround == false && horizontalInput >= 0) {
				currentBehavior = sonicBehavior.AIRBORNRIGHT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * deceleration * 2.2f;
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}
			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				ChangeAnimationState ("Still");
				currentBehavior = sonicBehavior.STILLRIGHT;
			}

			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownLeft == false && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
			}
			if (touchingGround == true && horizontalInput > 0 && groundSlopesDownLeft == false && groundSlopesDownRight == true) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
			}

			if (touchingGround == true && horizontalInput < 0) {
				if (currentRightSpeed > 0) {   
					currentRightSpeed -= Time.deltaTime * deceleration * 3.3f;
				}
				if (currentRightSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}
			if (currentRightSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentRightSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.UPHILLROLLINGRIGHT;
			}
		}



		//Uphill Running Left 
		if (currentBehavior == sonicBehavior.UPHILLMOVINGLEFT) {
			// Mirror of uphill running right, except that the sprite flip is not forced here.
			currentTopLeftSpeed = uphillTopLeftSpeed;
			if (touchingGround == true && horizontalInput < 0 && currentLeftSpeed > currentTopLeftSpeed) {
				currentLeftSpeed -= Time.deltaTime * deceleration * 0.5f;
			}
			if (touchingGround == true && horizontalInput < 0 && currentLeftSpeed < currentTopLeftSpeed) {
				currentLeftSpeed += Time.deltaTime * (acceleration / 2);
			}
			if (currentLeftSpeed > 0) {
				sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);
			}
			if (touchingGround == false && horizontalInput <= 0) {
				currentBehavior = sonicBehavior.AIRBORNLEFT;
			}

			if (touchingGround == true && horizontalInput == 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * deceleration * 2.2f;
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					currentBehavior = sonicBehavior.STILLLEFT;
				}
			}

			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				ChangeAnimationState ("Still");
				currentBehavior = sonicBehavior.STILLLEFT;
			}

			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownLeft == false && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
			}
			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownLeft == true && groundSlopesDownRight == false) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
			}
			if (touchingGround == true && horizontalInput < 0 && groundSlopesDownLeft == false && groundSlopesDownRight == true) {
				currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
			}

			if (touchingGround == true && horizontalInput > 0) {
				if (currentLeftSpeed > 0) {   
					currentLeftSpeed -= Time.deltaTime * deceleration * 3.3f;
				}
				if (currentLeftSpeed <= 0) {
					ChangeAnimationState ("Still");
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					currentBehavior = sonicBehavior.STILLRIGHT;
				}
			}
			if (currentLeftSpeed < minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Walk");
			}
			if (currentLeftSpeed >= minSpeedForFastRunAnimation && enterJumpBallPeriod <= 0) {
				ChangeAnimationState ("Run");
			}
			if (verticalInput < 0) {
				ChangeAnimationState ("Jump");
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				currentBehavior = sonicBehavior.UPHILLROLLINGLEFT;

			}
		}

		//Ducking 
		if (currentBehavior == sonicBehavior.DUCKINGRIGHT) {
			// canJump is held false for as long as the duck lasts. Releasing down calls
			// FinishStanding. Jump starts a spin dash whose charge gains acceleration*2 up front;
			// acceleration 5 adds 10.
			canJump = false;
			if (verticalInput >= 0) {
				FinishStanding ();
			}
			if (Input.GetButtonDown ("Jump")) {
				ChangeAnimationState ("Spin Dash");
				spinDashCharge += acceleration * 2;
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				AudioSource.PlayClipAtPoint (chargeSpinDash, Camera.main.transform.position, 1f);
				currentBehavior = sonicBehavior.SPINDASHRIGHT;
			}
		}
		//Ducking 
		if (currentBehavior == sonicBehavior.DUCKINGLEFT) {
			// Mirror for ducking left. The spin dash it starts releases to the left.
			canJump = false;
			if (verticalInput >= 0) {
				FinishStanding ();
			}
			if (Input.GetButtonDown ("Jump")) {
				ChangeAnimationState ("Spin Dash");
				spinDashCharge += acceleration * 2;
				normalCollider.enabled = false;
				balledCollider.enabled = true;
				AudioSource.PlayClipAtPoint (chargeSpinDash, Camera.main.transform.position, 1f);
				currentBehavior = sonicBehavior.SPINDASHLEFT;
			}
		}


		//Rolling Level Right
		if (currentBehavior == sonicBehavior.LEVELROLLINGRIGHT) {
			// A level roll gets no thrust. Speed falls at deceleration/1.25, which is 0.8 times
			// deceleration, whatever the input, so with deceleration 10 a roll at 12 lasts 1.5
			// seconds. Velocity is written every frame.
			currentTopRightSpeed = levelTopRightSpeed;   
			currentRightSpeed -= Time.deltaTime * (deceleration / 1.25f);
			sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);

			// When the roll stops, the player becomes a full duck with the body collider. The
			// ducking block already ran this frame, so it takes effect next frame.
			if (currentRightSpeed <= 0) {
				ChangeAnimationState ("Fully Ducked");
				canJump = false;
				ducked = true;
				currentBehavior = sonicBehavior.DUCKINGRIGHT;
				normalCollider.enabled = true;
				balledCollider.enabled = false;
			}
			// Up on level ground resumes running. On slopes, holding down keeps rolling with the
			// matching slope state, and otherwise the player runs.
			if (touchingGround == true && groundIsLevel == true && verticalInput > 0) {
				currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
			}
			if (touchingGround == true && groundSlopesDownLeft == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.UPHILLROLLINGRIGHT;
				}
				if (verticalInput >= 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
				}
			}
			if (touchingGround == true && groundSlopesDownRight == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.DOWNHILLROLLINGRIGHT;
				}
				if (verticalInput >= 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
				}
			}
			// A wall ends the roll as a duck at zero speed. The ball collider stays enabled until
			// FinishStanding swaps it back.
			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				currentBehavior = sonicBehavior.DUCKINGRIGHT;
				ChangeAnimationState ("Duck");
			}
		}

		//Rolling Level Left
		if (currentBehavior == sonicBehavior.LEVELROLLINGLEFT) {
			// Mirror of level rolling right. Its slope branches test verticalInput > 0 rather than
			// >= 0, so with no vertical input on a slope it stays rolling.
			currentTopLeftSpeed = levelTopLeftSpeed;   
			currentLeftSpeed -= Time.deltaTime * (deceleration / 1.25f);
			sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);

			if (currentLeftSpeed <= 0) {
				ChangeAnimationState ("Fully Ducked");
				canJump = false;
				ducked = true;
				currentBehavior = sonicBehavior.DUCKINGLEFT;
				normalCollider.enabled = true;
				balledCollider.enabled = false;
			}
			if (touchingGround == true && groundIsLevel == true && verticalInput > 0) {
				currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
			}
			if (touchingGround == true && groundSlopesDownLeft == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.DOWNHILLROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
				}
			}
			if (touchingGround == true && groundSlopesDownRight == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.UPHILLROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
				}
			}
			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				currentBehavior = sonicBehavior.DUCKINGLEFT;
				ChangeAnimationState ("Duck");
			}
		}

		//Rolling Uphill Right
		if (currentBehavior == sonicBehavior.UPHILLROLLINGRIGHT) {
			// Rolling uphill loses speed at twice deceleration with no thrust.
			currentTopRightSpeed = uphillTopRightSpeed;
			currentRightSpeed -= Time.deltaTime * deceleration * 2;

			sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);

			if (touchingGround == true && groundSlopesDownLeft == true && verticalInput >= 0) {
				currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
			}

			if (touchingGround == true && groundIsLevel == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.LEVELROLLINGRIGHT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
				}
			}
			if (touchingGround == true && groundSlopesDownRight == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.DOWNHILLROLLINGRIGHT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
				}
			}

			// When stopped on the upward slope, holding down rolls back downhill to the left with
			// the sprite flipped. That block runs later this frame and starts from whatever
			// currentLeftSpeed holds. Without down held, the player ducks.
			if (currentRightSpeed <= 0 && groundSlopesDownLeft == true) {
				if (verticalInput < 0) {
					gameObject.GetComponent<SpriteRenderer> ().flipX = true;
					currentBehavior = sonicBehavior.DOWNHILLROLLINGLEFT;
				}
				if (verticalInput >= 0) {
					currentBehavior = sonicBehavior.DUCKINGRIGHT;
					canJump = false;
					ChangeAnimationState ("Duck");                
				}
			}
			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				currentBehavior = sonicBehavior.DUCKINGRIGHT;
				ChangeAnimationState ("Duck");
			}
		}

		//Rolling Uphill Left
		if (currentBehavior == sonicBehavior.UPHILLROLLINGLEFT) {
			// Mirror of uphill rolling right. Stopping on the slope with down held rolls back to
			// the right.
			currentTopLeftSpeed = uphillTopLeftSpeed;
			currentLeftSpeed -= Time.deltaTime * deceleration * 2;

			sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);

			if (touchingGround == true && groundSlopesDownRight == true && verticalInput >= 0) {
				currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
			}

			if (touchingGround == true && groundIsLevel == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.LEVELROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
				}
			}
			if (touchingGround == true && groundSlopesDownLeft == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.DOWNHILLROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
				}
			}

			if (currentLeftSpeed <= 0 && groundSlopesDownRight == true) {
				if (verticalInput < 0) {
					gameObject.GetComponent<SpriteRenderer> ().flipX = false;
					currentBehavior = sonicBehavior.DOWNHILLROLLINGRIGHT;
				}
				if (verticalInput >= 0) {
					currentBehavior = sonicBehavior.DUCKINGLEFT;
					canJump = false;
					ChangeAnimationState ("Duck");                 
				}
			}
			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				currentBehavior = sonicBehavior.DUCKINGLEFT;
				ChangeAnimationState ("Duck");
			}
		}

		//Rolling Downhill Right
		if (currentBehavior == sonicBehavior.DOWNHILLROLLINGRIGHT) {
			// Downhill rolls accelerate at 2.5 times acceleration regardless of input, up to 1.05
			// times the downhill cap; for example, a cap of 20 becomes 21.
			currentTopRightSpeed = downhillTopRightSpeed * 1.05f;
			if (currentRightSpeed < currentTopRightSpeed) {
				currentRightSpeed += Time.deltaTime * acceleration * 2.5f;
			}
			sonicRB.velocity = new Vector2 (currentRightSpeed, sonicRB.velocity.y);

			// Letting go of down on a downhill slope returns to running at the current speed.
			if (touchingGround == true && groundSlopesDownRight == true && verticalInput >= 0) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGRIGHT;
			}

			if (touchingGround == true && groundIsLevel == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.LEVELROLLINGRIGHT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGRIGHT;
				}
			}
			if (touchingGround == true && groundSlopesDownLeft == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.UPHILLROLLINGRIGHT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGRIGHT;
				}
			}
			// A wall stops the roll and leaves the player ducking with jumping disabled.
			if (rightBlocked == true) {
				currentTopRightSpeed = 0;
				currentRightSpeed = 0;
				canJump = false;
				currentBehavior = sonicBehavior.DUCKINGRIGHT;
				ChangeAnimationState ("Duck");
			}
		}

		//Rolling Downhill Left
		if (currentBehavior == sonicBehavior.DOWNHILLROLLINGLEFT) {
			// Mirror of downhill rolling right, using the left downhill cap.
			currentTopLeftSpeed = downhillTopLeftSpeed * 1.05f;
			if (currentLeftSpeed < currentTopLeftSpeed) {
				currentLeftSpeed += Time.deltaTime * acceleration * 2.5f;
			}
			sonicRB.velocity = new Vector2 (-currentLeftSpeed, sonicRB.velocity.y);

			if (touchingGround == true && groundSlopesDownLeft == true && verticalInput >= 0) {
				currentBehavior = sonicBehavior.DOWNHILLMOVINGLEFT;
			}

			if (touchingGround == true && groundIsLevel == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.LEVELROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.LEVELMOVINGLEFT;
				}
			}
			if (touchingGround == true && groundSlopesDownRight == true) {
				if (verticalInput < 0) {
					currentBehavior = sonicBehavior.UPHILLROLLINGLEFT;
				}
				if (verticalInput > 0) {
					currentBehavior = sonicBehavior.UPHILLMOVINGLEFT;
				}
			}
			if (leftBlocked == true) {
				currentTopLeftSpeed = 0;
				currentLeftSpeed = 0;
				canJump = false;
				currentBehavior = sonicBehavior.DUCKINGLEFT;
				ChangeAnimationState ("Duck");
			}
		}

		//Spindash Right
		if (currentBehavior == sonicBehavior.SPINDASHRIGHT) {
			// The charge grows at acceleration per second while below levelTopRightSpeed, so it
			// can overshoot by at most one frame's step. With acceleration 5 and a level top of
			// 12, the press gives 10 and the charge reaches 12 after 0.4 seconds.
			if (spinDashCharge < levelTopRightSpeed) {
				spinDashCharge += Time.deltaTime * acceleration;
			}
			// Releasing down launches a level roll at the charged speed, resets the charge and
			// re-enables jumping. Down is still held on the frame the dash starts, so it cannot
			// release at once.
			if (verticalInput >= 0) {
				ChangeAnimationState ("Jump");
				currentRightSpeed = spinDashCharge;
				spinDashCharge = 0;
				canJump = true;
				AudioSource.PlayClipAtPoint (releaseSpinDash, Camera.main.transform.position, 1f);
				currentBehavior = sonicBehavior.LEVELROLLINGRIGHT;
			}
		}

		//Spindash Left
		if (currentBehavior == sonicBehavior.SPINDASHLEFT) {
			// Mirror of the right spin dash, capped by levelTopLeftSpeed.
			if (spinDashCharge < levelTopLeftSpeed) {
				spinDashCharge += Time.deltaTime * acceleration;
			}
			if (verticalInput >= 0) {
				ChangeAnimationState ("Jump");
				currentLeftSpeed = spinDashCharge;
				spinDashCharge = 0;
				canJump = true;
				AudioSource.PlayClipAtPoint (releaseSpinDash, Camera.main.transform.position, 1f);
				currentBehavior = sonicBehavior.LEVELROLLINGLEFT;
			}
		}

		//Pass level
		if (currentBehavior == sonicBehavior.PASSLEVEL) {
			// The goal run moves right at level top speed with control disabled. When
			// levelEndTimer runs out, a bonus life is awarded above 99 rings and a second above
			// 199; 150 rings give 1 and 250 give 2. Then levelToCome loads.
			sonicRB.velocity = new Vector2 (levelTopRightSpeed, sonicRB.velocity.y);
			if (levelEndTimer > 0) {
				levelEndTimer -= Time.deltaTime;
			}
			if (levelEndTimer <= 0) {
				if (ringCount > 99) {
					livesCounter.AlterLives (1);
					livesText.text = "Lives: " + livesCounter.displayLives ().ToString ();
				}
				if (ringCount > 199) {
					livesCounter.AlterLives (1);
					livesText.text = "Lives: " + livesCounter.displayLives ().ToString ();
				}
				SceneManager.LoadScene (levelToCome);
			}
		}
	}

	/// <summary>
	/// Plays the named Animator state, returning early when the name equals currentState.
	/// </summary>
	public void ChangeAnimationState (string newState)
	{
		if (currentState == newState) {
			return;
		}
		playerAnimator.Play (newState);
	}

	/// <summary>
	/// Called on every physics step while a trigger overlaps. The guards on ringDisableTimer,
	/// alreadyCollected and PASSLEVEL stop one overlap from firing repeatedly.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		// A ring is destroyed on pickup. The 100th ring since ringsToLife was last reset gives a
		// life: at ringsToLife 99, this ring awards it and resets the count to 0.
		if (other.tag == "Ring" && ringDisableTimer <= 0) {
			AudioSource.PlayClipAtPoint (ringCollectSound, Camera.main.transform.position, 1f);
			Destroy (other.gameObject);
			ringCount++;
			ringsText.text = "Rings: " + ringCount.ToString ();
			if (ringsToLife < 99) {
				ringsToLife++;
			} else {
				livesCounter.AlterLives (1);
				livesText.text = "Lives: " + livesCounter.displayLives ().ToString ();
				ringsToLife = 0;
			}
		}

		// For dropped rings, this method plays the sound and hands the ring to
		// CollectDroppedRing.Collect.
		if (other.tag == "Dropped Ring" && ringDisableTimer <= 0 && other.GetComponent<CollectDroppedRing> ().alreadyCollected == false) {
			AudioSource.PlayClipAtPoint (ringCollectSound, Camera.main.transform.position, 1f);
			other.GetComponent<CollectDroppedRing> ().Collect ();
		}


		// Touching the goal spins the sign, faces right and disables control. It sets 20 seconds
		// of mercy so nothing injures the player during the end run, then stores the next scene
		// and enters PASSLEVEL.
		if (other.GetComponent<GoalFunctions> () && currentBehavior != sonicBehavior.PASSLEVEL) {
			AudioSource.PlayClipAtPoint (other.GetComponent<GoalFunctions> ().spinSound, Camera.main.transform.position, 1f);
			other.GetComponent<GoalFunctions> ().ChangeAnimationState ("Sign Spin");
			gameObject.GetComponent<SpriteRenderer> ().flipX = false;
			ChangeAnimationState ("Run");
			controlDisabled = true;
			hasMercyInvincibility = true;
			mercyInvincibilityLeft = 20.0f;
			levelToCome = other.GetComponent<GoalFunctions> ().nextLevel;
			currentBehavior = sonicBehavior.PASSLEVEL;
		}
		// Any BossInitiator overlapping the player has StartBossFight called on every stay step.
		if (other.GetComponent<BossInitiator> ()) {
			other.GetComponent<BossInitiator> ().StartBossFight ();
		}
	}

	/// <summary>
	/// Same ring and life bookkeeping as a trigger pickup, for callers outside this class. It also
	/// plays extraLifeSound when a life is awarded.
	/// </summary>
	public void AddARing ()
	{
		ringCount++;
		ringsText.text = "Rings: " + ringCount.ToString ();
		if (ringsToLife < 99) {
			ringsToLife++;
		} else {
			AudioSource.PlayClipAtPoint (extraLifeSound, Camera.main.transform.position, 1f);
			livesCounter.AlterLives (1);
			livesText.text = "Lives: " + livesCounter.displayLives ().ToString ();
			ringsToLife = 0;
		}
	}

	/// <summary>
	/// right selects a knockback toward +x. With no rings the player dies. Otherwise the player
	/// loses all rings, scatters some of them and is knocked back under mercy invincibility.
	/// </summary>
	public void Injury (bool right)
	{
		// Dying pops the player up at (0, 3) and disables both body colliders, so the hazard, pit
		// and enemy checks stop registering. The DYING block then runs deathTimer.
		if (ringCount <= 0) {
			AudioSource.PlayClipAtPoint (dieSound, Camera.main.transform.position, 1f);
			sonicRB.velocity = new Vector2 (0, 3);
			currentBehavior = sonicBehavior.DYING;
			controlDisabled = true;
			normalCollider.enabled = false;
			balledCollider.enabled = false;
			ChangeAnimationState ("Die");
		}
		// Knockback zeroes every speed value, so movement after recovery starts from a standstill.
		// It also starts the mercy and knock timers and takes control away.
		if (ringCount > 0) {
			AudioSource.PlayClipAtPoint (ringLoseSound, Camera.main.transform.position, 1f);
			ChangeAnimationState ("Knocked");
			sonicRB.velocity = new Vector2 (0, 2); 
			currentLeftSpeed = 0;
			currentRightSpeed = 0;
			currentTopLeftSpeed = 0;
			currentTopRightSpeed = 0;

			mercyInvincibilityLeft = mercyInvincibilityPeriod;
			hasMercyInvincibility = true;
			controlDisabled = true;
			knockedTimeRemaining = knockPeriod;
			// Only part of the lost rings are scattered: under 20 rings drop 1, 20 to 49 drop 10,
			// and 50 or more drop 20. At 35 rings, all 35 are lost but 10 are dropped.
			if (ringCount < 20) {
				ringsToDrop = 1;	
			}
			if (ringCount > 19 && ringCount < 50) {
				ringsToDrop = 10;
			}
			if (ringCount > 49) {
				ringsToDrop = 20;
			}
			currentDropRingInt = 0;
			ringCount = 0;
			ringsText.text = "Rings: " + ringCount.ToString ();
			// The 0.9-second pickup lockout keeps the player from grabbing the scattered rings the
			// moment they spawn.
			ringDisableTimer = 0.9f;
			ringsToLife = 0;

			if (right == true) {
				currentBehavior = sonicBehavior.INJUREDRIGHT;
			} else {
				currentBehavior = sonicBehavior.INJUREDLEFT;
			}
		}
	}

	/// <summary>
	/// Runs once when a contact begins. Colliding with the body collider and no mercy injures the
	/// player away from the other object. If the player's x is at or left of the enemy's,
	/// Injury(false) pushes toward -x. With the ball collider enabled, the enemy's
	/// EnemyFunctions.Explode is called instead.
	/// </summary>
	void OnCollisionEnter2D (Collision2D other)
	{
		if (other.gameObject.tag == "Enemy") {
			if (!balledCollider.enabled && !hasMercyInvincibility) {
				if (transform.position.x <= other.transform.position.x) {
					Injury (false);
				}
				if (transform.position.x > other.transform.position.x) {
					Injury (true);
				}
			}
			if (balledCollider.enabled) {
				other.collider.GetComponent<EnemyFunctions> ().Explode ();
			}
		}
		// Bosses follow the same rule, but a ball-collider hit sends the GetHit message to the
		// boss's collider object.
		if (other.gameObject.tag == "Boss") {
			if (!balledCollider.enabled && !hasMercyInvincibility) {
				if (transform.position.x <= other.transform.position.x) {
					Injury (false);
				}
				if (transform.position.x > other.transform.position.x) {
					Injury (true);
				}
			}
			if (balledCollider.enabled) {
				other.collider.SendMessage ("GetHit");
			}
		}
		if (other.gameObject.GetComponent<BossInitiator> ()) {
			other.gameObject.GetComponent<BossInitiator> ().StartBossFight ();
		}
	}

	/// <summary>
	/// Only sets ducked. No method in this class calls it.
	/// </summary>
	public void FinishDucking ()
	{
		ducked = true;
	}

	/// <summary>
	/// Called when down is released while ducking. It restores jumping and the body collider and
	/// plays Still. The state becomes STILLRIGHT or STILLLEFT to match the duck; from any other
	/// state, only the flags and colliders change.
	/// </summary>
	public void FinishStanding ()
	{
		ducked = false;
		canJump = true;
		normalCollider.enabled = true;
		balledCollider.enabled = false;

		ChangeAnimationState ("Still");
		if (currentBehavior == sonicBehavior.DUCKINGRIGHT) {
			currentBehavior = sonicBehavior.STILLRIGHT;
		}		
		if (currentBehavior == sonicBehavior.DUCKINGLEFT) {
			currentBehavior = sonicBehavior.STILLLEFT;
		}
	}
}
