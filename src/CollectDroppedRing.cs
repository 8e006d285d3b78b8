/*
 * Gives a dropped ring a lifetime. On Start it pushes the parent's rigidbody sideways by
 * collector.ringScatterDirection times a random factor from 0.4 to 2.4, keeping vertical velocity.
 * When duration runs out, the ring and parentRing are both destroyed. Collect destroys them too
 * and calls AddARing on the collector.
 */
using UnityEngine;

public class CollectDroppedRing : MonoBehaviour
{
    [SerializeField] private GameObject parentRing;
    public bool alreadyCollected;
    public Rigidbody2D ringRB;

    public float duration;

    public MomentumPlatforming collector;

    void Start()
    {
        collector = FindObjectOfType<MomentumPlatforming>();

        ringRB = GetComponentInParent<Rigidbody2D>();

        ringRB.velocity = new Vector2(collector.ringScatterDirection * Random.Range(0.4f, 2.4f), ringRB.velocity.y);
    }

    private void Update()
    {
        if (duration > 0)
        {
            duration -= Time.deltaTime;
        }

        if (duration <= 0)
        {
            Destroy(parentRing);
            Destroy(gameObject);
        }
    }

    public void Collect()
    {
        alreadyCollected = true;
        Debug.Log("Collected a dropped ring.");
        Destroy(parentRing);
        Destroy(gameObject);
        collector.AddARing();
    }
}
