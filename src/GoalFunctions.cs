/*
 * Drives the goal sign: each CompleteCycle call counts spinTimes down, and once it reaches zero
 * the level music object is disabled, the victory clip plays at the main camera and the sign
 * switches to the Sign End animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoalFunctions : MonoBehaviour
{
    public string nextLevel;
    public int spinTimes;

    private Animator signAnimator;
    private string currentState;
    public GameObject levelMusic;
    public AudioClip spinSound;
    public AudioClip victorySound;

    public void Start()
    {
        signAnimator = GetComponent<Animator>();
    }

    public void ChangeAnimationState(string newState)
    {
        //stop the same animation from interrupting itself
        if (currentState == newState) return;
        //play the animation
        signAnimator.Play(newState);
        currentState = newState;
    }
    void CompleteCycle()
    {
        if (spinTimes > 0)
        {
            spinTimes--;
        }
        // This is also true when spinTimes starts at zero or below, so the finish runs on the
        // first call and again on every later call.
        if (spinTimes <= 0)
        {
            levelMusic.SetActive(false);
            AudioSource.PlayClipAtPoint(victorySound, Camera.main.transform.position, 1f);
            Debug.Log("Done spinning.");
            ChangeAnimationState("Sign End");
        }
    }
}
