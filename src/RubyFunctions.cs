/*
 * Grows a warp once warpActivated is set, and when its x scale reaches 7 it loads another scene.
 * The static warpedHere survives that load, so the instance in the new scene starts with the warp
 * at full size and shrinks it away, then clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RubyFunctions : MonoBehaviour
{
    public GameObject warp;
    public bool warpActivated;
    /// <summary>
    /// Static, so it is shared by every instance and kept across scene loads.
    /// </summary>
    static bool warpedHere;
    public LevelText levelNamer;

    [SerializeField]
    private AudioClip warpSound;

    void Start()
    {
        levelNamer = FindObjectOfType<LevelText>();
        if (!warpedHere)
        {
            warp.transform.localScale = new Vector3(0f, 0f, 0f);
        }

        if (warpedHere) 
        {
            warp.transform.localScale = new Vector3(10, 10, 10);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (warpActivated)
        {
            AudioSource.PlayClipAtPoint(warpSound, Camera.main.transform.position, 0.05f);
            // The warp grows 2 units per second, so from 0 it reaches 7 in 3.5 seconds. The clip
            // is played again every frame.
            warp.transform.localScale += new Vector3(2, 2, 2) * Time.deltaTime;
        }

        // The !warpedHere check keeps the shrinking instance from loading the scene again.
        if (warp.transform.localScale.x >= 7  && !warpedHere)
        {
            warpedHere = true;
            warpActivated = false;
            levelNamer.CallForTitle();
            SceneManager.LoadScene("Emerald Hill Zone Act 1");
        }

        if (warpedHere)
        {
            AudioSource.PlayClipAtPoint(warpSound, gameObject.transform.position, 0.05f);
            // The warp shrinks 4 units per second, so from 10 it is gone in 2.5 seconds. Clearing
            // the flag lets later scenes start with the warp hidden.
            warp.transform.localScale -= new Vector3(4, 4, 4) * Time.deltaTime;
            if (warp.transform.localScale.x <= 0)
            {
                warpedHere = false;
                Destroy(gameObject);
            }
        }
    }
    
}
