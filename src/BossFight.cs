/*
 * Runs a boss that patrols between two x positions and fires chambered projectiles at a cooldown
 * while the target is ahead of it. Shots refill one at a time on a timer. Hits arrive through
 * GetHit, which ignores any hit landing inside an invulnerability window. When hitsLanded reaches
 * hitsToDestroy, defeated is set. From then on Update skips patrol and shooting, sends the boss
 * straight up and plays a victory clip once after a countdown.
 */
using UnityEngine;

public class BossFight : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of the invulnerability window. GetHit copies it into timeToHitAgain after
    /// every non-final hit.
    /// </summary>
    public float hitCountdown;
    public float timeToHitAgain;

    public int hitsToDestroy;
    public int hitsLanded;
    public bool defeated;

    Animator bossAnimator;
    string currentState;

    public Rigidbody2D bossRB;
    public float bossSpeed;

    /// <summary>
    /// World x positions where the boss turns around: it turns right at leftExtreme and turns left
    /// again at rightExtreme.
    /// </summary>
    public float leftExtreme;
    public float rightExtreme;

    [SerializeField] private GameObject projectile;
    [SerializeField] private GameObject sonic;

    public int maxProjectilesToChamber;
    /// <summary>
    /// Ranges from 0 to maxProjectilesToChamber. The chamber timer adds to it and each shot takes
    /// one away.
    /// </summary>
    public int projectilesChambered;

    public float timeToChamber;
    public float chamberTimeLeft;

    public float projectileCooldownPeriod;
    public float projectileCooldownLeft;

    public bool shooting;
    public GameObject projectileOrigin;

    public float projectileSpeed;

    public AudioClip bang;
    public AudioClip shoot;

    public GameObject bossMusic;
    public AudioClip victorySound;

    /// <summary>
    /// The victory clip plays once countdownToEnding drops below whenToPlayVictoryClip. For
    /// example, 5 and 2 mean the clip plays about 3 seconds after defeat.
    /// </summary>
    public float countdownToEnding;
    public float whenToPlayVictoryClip;
    public bool victoryClipPlayed;


    void Start()
    {
        bossAnimator = GetComponent<Animator>();
        bossRB = GetComponent<Rigidbody2D>();
        // Starting full means the first shot is chambered only after a whole timeToChamber.
        chamberTimeLeft = timeToChamber;

        // The origin starts on the left side, matching the unflipped sprite that moves toward
        // leftExtreme.
        projectileOrigin.transform.localPosition = new Vector2(-1.14f, -0.33f);

    }

    // Update is called once per frame
    void Update()
    {
        if (!defeated)
        {
            if (timeToHitAgain > 0)
            {
                timeToHitAgain -= Time.deltaTime;
            }

            // Restores the normal animation every frame once the window has ended, which clears
            // the hit animation set by GetHit.
            if (timeToHitAgain <= 0)
            {
                ChangeAnimationState("Eggmobile Normal");
            }

            // The chamber timer pauses while the boss is shooting or the chamber is full.
            if (chamberTimeLeft > 0 && projectilesChambered < maxProjectilesToChamber && !shooting)
            {
                chamberTimeLeft -= Time.deltaTime;
            }

            // Each time the timer expires it restarts and adds one shot. With timeToChamber 2 and
            // a maximum of 3, an empty boss is full again after about 6 seconds without shooting.
            if (chamberTimeLeft <= 0)
            {
                chamberTimeLeft = timeToChamber;
                if (projectilesChambered < maxProjectilesToChamber)
                {
                    projectilesChambered += 1;
                }
            }

            if (projectileCooldownLeft > 0)
            {
                projectileCooldownLeft -= Time.deltaTime;
            }


            // When the sprite is unflipped the boss moves left. It wants to shoot only if it is
            // more than 1.2 units to the right of sonic, with at least one shot chambered.
            if (!GetComponent<SpriteRenderer>().flipX)
            {
                if (transform.position.x > sonic.transform.position.x + 1.2f && projectilesChambered > 0)
                {
                    shooting = true;
                }

                else
                {
                    shooting = false;
                }

                if (transform.position.x > leftExtreme)
                {
                    bossRB.velocity = new Vector2(-bossSpeed, bossRB.velocity.y);
                }

                // At the left bound the boss flips and mirrors the projectile origin. Because
                // flipX is now true, the right-moving block below also runs in this same frame.
                if (transform.position.x <= leftExtreme)
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                    projectileOrigin.transform.localPosition = new Vector2(1.14f, -0.33f);
                }
            }


            // This is the mirrored case: the boss moves right and shoots only while it is more
            // than 1.2 units left of sonic.
            if (GetComponent<SpriteRenderer>().flipX == true)
            {
                if (transform.position.x < sonic.transform.position.x - 1.2f && projectilesChambered > 0)
                {
                    shooting = true;
                }

                else
                {
                    shooting = false;
                }

                if (transform.position.x < rightExtreme)
                {
                    bossRB.velocity = new Vector2(bossSpeed, bossRB.velocity.y);
                }

                if (transform.position.x >= rightExtreme)
                {
                    GetComponent<SpriteRenderer>().flipX = false;
                    projectileOrigin.transform.localPosition = new Vector2(-1.14f, -0.33f);
                }
            }


            if (shooting)
            {
                // A shot needs both a chambered projectile and an expired cooldown. The speed is
                // written onto the prefab before Instantiate so that the spawned copy carries it.
                if (projectilesChambered > 0 && projectileCooldownLeft <= 0)
                {
                    projectilesChambered -= 1;
                    projectile.GetComponent<ProjectileFunctions>().speed = projectileSpeed;

                    Instantiate(projectile, projectileOrigin.transform.position, Quaternion.identity);
                    Debug.Log("Fired a projectile!");
                    projectileCooldownLeft = projectileCooldownPeriod;
                }
            }

        }

        // x velocity is zeroed so the boss only rises at bossSpeed.
        if (defeated)
        {
            bossRB.velocity = new Vector2(0, bossSpeed);

            if (countdownToEnding > 0)
            {
                countdownToEnding -= Time.deltaTime;
            }

            // victoryClipPlayed makes the clip play just once, even though this condition stays
            // true on every later frame.
            if (countdownToEnding < whenToPlayVictoryClip && victoryClipPlayed == false)
            {
                victoryClipPlayed = true;
                AudioSource.PlayClipAtPoint(victorySound, Camera.main.transform.position, 1f);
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
            bossAnimator.Play(newState);
        }
    }


    public void GetHit()
    {
        // Hits are ignored until timeToHitAgain has run down to zero or below.
        if (timeToHitAgain <= 0)
        {
            hitsLanded += 1;
            ChangeAnimationState("Eggmobile Hit");

            // A non-final hit opens the invulnerability window. The final hit sets defeated, and
            // Update switches to the rising branch on its next run.
            if (hitsLanded < hitsToDestroy)
            {
                timeToHitAgain = hitCountdown;
            }

            else if (hitsLanded >= hitsToDestroy)
            {
                defeated = true;
                bossMusic.SetActive(false);
            }
        }
    }

}
