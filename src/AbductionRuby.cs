/*
 * Runs a timed sequence each frame: after eventTime seconds the sprite is shown, after another
 * eventTime seconds a warp sound plays once, then the warp object grows until its x scale reaches
 * 10 and the "Ending" scene loads. The first two phases share the timeRemaining countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AbductionRuby : MonoBehaviour
{
    public enum RubyPhase
    {
        APPEARING, APPEARED, WARPING
    }

    public GameObject warp;
    public bool warpActivated;
    public float eventTime;

    public float timeRemaining;

    [SerializeField] private AudioClip warpSound;

    public RubyPhase currentPhase;

    void Start()
    {
        timeRemaining = eventTime;
    }

    void Update()
    {
        if (currentPhase == RubyPhase.APPEARING)
        {
            if (timeRemaining > 0)
            {
                timeRemaining -= Time.deltaTime;
            }

            if (timeRemaining <= 0)
            {
                GetComponent<SpriteRenderer>().enabled = true;
                // Reset so the APPEARED phase waits a full eventTime as well.
                timeRemaining = eventTime;
                currentPhase = RubyPhase.APPEARED;
            }
        }

        // These are separate ifs rather than else-ifs, so a phase that ends this frame lets the
        // next phase start in the same frame.
        if (currentPhase == RubyPhase.APPEARED)
        {
            if (timeRemaining > 0)
            {
                timeRemaining -= Time.deltaTime;
            }

            if (timeRemaining <= 0)
            {
                AudioSource.PlayClipAtPoint(warpSound, Camera.main.transform.position, 0.05f);
                // Leaving APPEARED right away means the clip plays only once.
                currentPhase = RubyPhase.WARPING;
            }
        }


        if (currentPhase == RubyPhase.WARPING)
        {
            if (warp.transform.localScale.x < 10)
            {
                // Grows 2 units per second on each axis; for example, from scale 0 it reaches 10
                // after about 5 seconds.
                warp.transform.localScale += new Vector3(2, 2, 2) * Time.deltaTime;
            }
            if (warp.transform.localScale.x >= 10)
            {
                SceneManager.LoadScene("Ending");
            }
        }
    }
}
