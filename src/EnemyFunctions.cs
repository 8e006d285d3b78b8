/*
 * Drives an enemy that wakes up once the player comes within 1.2 times minimumRangeOfPlayer and
 * stays awake after that. It has two modes. It can patrol between the leftExtreme and rightExtreme
 * points, also steering vertically toward each point's y. Or it can bob between lowExtreme and
 * highExtreme. When the player is within minimumRangeOfPlayer on the side it faces, the cooldown
 * has ended and canShoot is set, Update starts the Attack animation. Update never calls Shoot and
 * Explode; they run only when something else calls them.
 */
using UnityEngine;

public class EnemyFunctions : MonoBehaviour
{
    public Vector2 leftExtreme;
    public Vector2 rightExtreme;

    public bool verticallyMoving;
    public bool goingUp;
    public float lowExtreme;
    public float highExtreme;

    public GameObject projectile;

    public float enemyHSpeed;
    public float enemyVSpeed;

    public float projectileSpeed;
    public GameObject projectileOrigin;
    public Rigidbody2D enemyRB;

    /// <summary>
    /// Attack range. The wake-up range is 1.2 times this value, so a value of 5 means the enemy
    /// wakes at under 6 units and attacks at under 5.
    /// </summary>
    public float minimumRangeOfPlayer;
    public float shotCoolDownTime;
    public float shotCoolDownRemaining;

    public bool canShoot;
    /// <summary>
    /// Latches to true and is never cleared in this class.
    /// </summary>
    public bool activated;

    Animator enemyAnimator;
    string currentState;

    [SerializeField] private AudioClip shootSound;
    public AudioClip explodeSound;


    public MomentumPlatforming player;

    // Start is called before the first frame update
    void Start()
    {
        enemyRB = GetComponent<Rigidbody2D>();
        enemyAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        // The player is looked up every frame, and the player checks below are skipped while none
        // is found.
        player = FindObjectOfType<MomentumPlatforming>();

        if (player != null)
        {
            if (Vector2.Distance(player.transform.position, transform.position) < minimumRangeOfPlayer * 1.2f)
            {
                activated = true;
            }
        }

        if (activated == true && verticallyMoving == false)
        {

            // Update runs only while this component is enabled, so comparing flipX with enabled
            // here means flipX is false. Unflipped, the enemy heads left toward leftExtreme.x
            // while closing on leftExtreme.y at enemyVSpeed. An exactly matching y leaves vertical
            // velocity unchanged.
            if (transform.position.x > leftExtreme.x && GetComponent<SpriteRenderer>().flipX != enabled)
            {
                enemyRB.velocity = new Vector2(-enemyHSpeed, enemyRB.velocity.y);
            }

            if (transform.position.y > leftExtreme.y && GetComponent<SpriteRenderer>().flipX != enabled)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, -enemyVSpeed);
            }

            if (transform.position.y < leftExtreme.y && GetComponent<SpriteRenderer>().flipX != enabled)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, enemyVSpeed);
            }

            // Reaching the left x flips the sprite. The right-heading checks below then run in the
            // same frame.
            if (transform.position.x <= leftExtreme.x)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }

            // When flipped, the enemy heads toward the rightExtreme point in the same way.
            if (transform.position.x < rightExtreme.x && GetComponent<SpriteRenderer>().flipX == enabled)
            {
                enemyRB.velocity = new Vector2(enemyHSpeed, enemyRB.velocity.y);
            }

            if (transform.position.y > rightExtreme.y && GetComponent<SpriteRenderer>().flipX == enabled)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, -enemyVSpeed);
            }

            if (transform.position.y < rightExtreme.y && GetComponent<SpriteRenderer>().flipX == enabled)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, enemyVSpeed);
            }

            if (transform.position.x >= rightExtreme.x)
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }

            if (shotCoolDownRemaining > 0)
            {
                shotCoolDownRemaining -= Time.deltaTime;
            }


            // The projectile origin is mirrored to match the facing, but only when a projectile is
            // assigned.
            if (GetComponent<SpriteRenderer>().flipX != enabled)
            {
                if (projectile != null)
                {
                    projectileOrigin.transform.localPosition = new Vector2(-0.03f, 0.013f);
                }
            }


            if (GetComponent<SpriteRenderer>().flipX == enabled)
            {
                if (projectile != null)
                {
                    projectileOrigin.transform.localPosition = new Vector2(0.03f, 0.013f);
                }
            }

            if (player != null)
            {
                // Attacks only when the player is on the side the sprite faces. An unflipped enemy
                // needs the player to its left, a flipped one needs the player to its right.
                if (Vector2.Distance(player.transform.position, transform.position) < minimumRangeOfPlayer)
                {
                    if (GetComponent<SpriteRenderer>().flipX != enabled)
                    {
                        if (player.transform.position.x < transform.position.x)
                        {
                            if (shotCoolDownRemaining <= 0)
                            {
                                if (canShoot)
                                {
                                    Debug.Log("Attacking");
                                    ChangeAnimationState("Attack");
                                }
                            }
                        }
                    }

                    if (GetComponent<SpriteRenderer>().flipX == enabled)
                    {
                        if (player.transform.position.x > transform.position.x)
                        {
                            if (shotCoolDownRemaining <= 0)
                            {
                                if (canShoot)
                                {
                                    Debug.Log("Attacking");
                                    ChangeAnimationState("Attack");
                                }
                            }
                        }
                    }
                }
            }
        }



        // In vertical mode goingUp toggles at each bound and horizontal velocity is left alone.
        // Facing is not changed here, so the attack side follows whatever flipX already holds.
        if (activated == true && verticallyMoving == true)
        {
            if (goingUp && transform.position.y < highExtreme)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, enemyVSpeed);
            }

            if (goingUp && transform.position.y >= highExtreme)
            {
                goingUp = false;
            }


            if (!goingUp && transform.position.y > lowExtreme)
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, -enemyVSpeed);
            }

            if (!goingUp && transform.position.y <= lowExtreme)
            {
                goingUp = true;
            }


            // The cooldown also runs down in vertical mode, so Shoot's reset is honoured in both
            // modes.
            if (shotCoolDownRemaining > 0)
            {
                shotCoolDownRemaining -= Time.deltaTime;
            }


            if (player != null)
            {
                if (Vector2.Distance(player.transform.position, transform.position) < minimumRangeOfPlayer)
                {
                    if (GetComponent<SpriteRenderer>().flipX != enabled)
                    {
                        if (player.transform.position.x < transform.position.x)
                        {
                            if (shotCoolDownRemaining <= 0)
                            {
                                if (canShoot)
                                {
                                    ChangeAnimationState("Attack");
                                }
                            }
                        }
                    }

                    if (GetComponent<SpriteRenderer>().flipX == enabled)
                    {
                        if (player.transform.position.x > transform.position.x)
                        {
                            if (shotCoolDownRemaining <= 0)
                            {
                                if (canShoot)
                                {
                                    ChangeAnimationState("Attack");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips Play when newState equals currentState.
    /// </summary>
    void ChangeAnimationState(string newState)
    {
        if (currentState == newState)
        {
            return;
        }
        else
        {
            enemyAnimator.Play(newState);
        }
    }

    /// <summary>
    /// The speed is written onto the prefab before spawning so the copy carries it. This method
    /// restarts the cooldown and returns to the Normal animation.
    /// </summary>
    public void Shoot()
    {
        AudioSource.PlayClipAtPoint(shootSound, Camera.main.transform.position, 1);
        projectile.GetComponent<ProjectileFunctions>().speed = projectileSpeed;

        Instantiate(projectile, projectileOrigin.transform.position, Quaternion.identity);
        shotCoolDownRemaining = shotCoolDownTime;

        ChangeAnimationState("Normal");
    }

    /// <summary>
    /// The sound is played at the camera's position as a separate one-shot before the enemy object
    /// is destroyed.
    /// </summary>
    public void Explode()
    {
        AudioSource.PlayClipAtPoint(explodeSound, Camera.main.transform.position, 1);
        Destroy(gameObject);
    }
}
