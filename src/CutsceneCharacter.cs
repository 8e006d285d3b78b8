/*
 * Walks the character at moveSpeed until it collides with an object tagged "Ruby". It then sets
 * warpActivated on that object's RubyFunctions and stops driving its own velocity.
 */
using UnityEngine;

public class CutsceneCharacter : MonoBehaviour
{
    public float moveSpeed;
    public bool reachedDestination;
    string currentState;

    void Start()
    {

    }


    void Update()
    {
        if (!reachedDestination)
        {
            ChangeAnimationState("Walk");
            // Vertical velocity is forced to zero every frame while walking.
            GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, 0);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ruby")
        {
            reachedDestination = true;
            other.gameObject.GetComponent<RubyFunctions>().warpActivated = true;
        }
    }

    /// <summary>
    /// Skips Play when newState equals currentState.
    /// </summary>
    public void ChangeAnimationState(string newState)
    {
        if (currentState == newState)
        {
            return;
        }
        else
        {
            GetComponent<Animator>().Play(newState);
        }
    }
}
