/*
 * Aims once at spawn, toward a point 0.1 above the player, and flies in a straight line at
 * constant speed. On touching a player without mercy invincibility it calls Injury, passing which
 * side the player is on, then removes itself. Touching terrain also removes it.
 */
using UnityEngine;

public class ProjectileFunctions : MonoBehaviour
{

    public float speed;
    public Rigidbody2D projectileRB;
    public MomentumPlatforming player;
    public Vector3 targetPosition;

    void Start()
    {
        player = FindObjectOfType<MomentumPlatforming>();
        projectileRB = GetComponent<Rigidbody2D>();
        targetPosition = new Vector3(player.transform.position.x, player.transform.position.y + 0.1f, 0f);

        Vector3 distanceV = targetPosition - transform.position;

        // Normalizing makes the speed independent of the distance. For example, an offset of (3,4)
        // becomes (0.6,0.8), and times a speed of 5 that is (3,4).
        projectileRB.velocity = new Vector2(distanceV.x, distanceV.y).normalized * speed;


    }
    void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !other.GetComponent<MomentumPlatforming>().hasMercyInvincibility)
        {
            // A player left of the projectile gets false, and one at or right of it gets true, so
            // equal x counts as right.
            if (other.transform.position.x < transform.position.x)
            {
                other.GetComponent<MomentumPlatforming>().Injury(false);
            }

            if (other.transform.position.x >= transform.position.x)
            {
                other.GetComponent<MomentumPlatforming>().Injury(true);
            }

            Destroy(gameObject);
        }

        if (other.tag == "Terrain") 
        {
            Destroy(gameObject);
        }
    }
}
