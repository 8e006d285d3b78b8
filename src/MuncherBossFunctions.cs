/*
 * Drives a boss that climbs from lowExtreme to highExtreme and drops back, then snaps under the
 * player's x position and climbs again, in a loop. GetHit counts hit points down, and at zero the
 * boss switches to an explosion that grows a sprite, then removes the boss and shows
 * abductionRuby. Update checks the three states in sequence within one frame, so a jump that ends
 * at the floor is repositioned in that same frame. Start must find the player before any
 * reposition runs.
 */
using UnityEngine;

public class MuncherBossFunctions : MonoBehaviour
{
    //general traits
    public Rigidbody2D enemyRB;
    public enum muncherBossAction { JUMP, REPOSIITON, EXPLODE }

    public muncherBossAction currentAction;
    /// <summary>
    /// Climbing flag: true while rising toward highExtreme, false while falling to lowExtreme.
    /// </summary>
    public bool goingUp;
    public float highExtreme;
    public float lowExtreme;
    public float enemyVSpeed;

    public MomentumPlatforming playerCharacter;

    //fight traits
    public int bossHitpoints;
    public GameObject explosionSprite;
    public AudioClip explodeSound;

    public GameObject abductionRuby;

    // Start is called before the first frame update
    void Start()
    {
        enemyRB = GetComponent<Rigidbody2D>();
        playerCharacter = FindObjectOfType<MomentumPlatforming>();
    }

    // Update is called once per frame
    void Update()
    {

        // Velocity is reapplied every frame rather than once, and the x velocity is kept as it is.
        if (currentAction == muncherBossAction.JUMP) 
        {
            if (goingUp && transform.position.y < highExtreme)
            {

                enemyRB.velocity = new Vector2(enemyRB.velocity.x, enemyVSpeed);

            }

            if (goingUp && transform.position.y >= highExtreme) 
            {
                goingUp = false;
            }

            // Because goingUp may have just been cleared above, the fall starts in the same frame
            // the top is reached.
            if (!goingUp && transform.position.y > lowExtreme) 
            {
                enemyRB.velocity = new Vector2(enemyRB.velocity.x, -enemyVSpeed);
            }

            if (!goingUp && transform.position.y <= lowExtreme) 
            {
                currentAction = muncherBossAction.REPOSIITON;
            }
        }

        // Teleports to the player's x at floor height and resets goingUp, so the next JUMP climbs.
        if (currentAction == muncherBossAction.REPOSIITON) 
        {
            transform.position =  new Vector2(playerCharacter.transform.position.x, lowExtreme);
            goingUp = true;
            currentAction = muncherBossAction.JUMP;
        }

        if (currentAction == muncherBossAction.EXPLODE) 
        {
            // The scale grows 4 units per second in x, so an x scale of 2 reaches 6 in one second.
            if (explosionSprite.transform.localScale.x <= 6)
            {
                explosionSprite.transform.localScale += new Vector3(4,2,4) * Time.deltaTime;
            }

            if (explosionSprite.transform.localScale.x >= 6)
            {
                // Destroy takes effect at the end of the frame, so the SetActive call after it
                // still runs.
                Destroy(gameObject);
                abductionRuby.SetActive(true);
            }
        }
    }

    public void GetHit() 
    {
        bossHitpoints--;
        if (bossHitpoints <= 0) 
        {
            AudioSource.PlayClipAtPoint(explodeSound, Camera.main.transform.position, 1f);
            currentAction = muncherBossAction.EXPLODE;
        }
    }
}
