/*
 * Shows the level name for timeToShowLevelName seconds after a scene starts, but only if
 * CallForTitle raised the static flag beforehand. The flag survives scene loads and is cleared
 * once used.
 */
using UnityEngine;

public class LevelText : MonoBehaviour
{
    static bool showLevelName;
    public GameObject currentLevelName;
    public float timeToShowLevelName;
    float levelNameTimeRemaining;
    // Start is called before the first frame update
    void Start()
    {
        if (showLevelName)
        {
            levelNameTimeRemaining = timeToShowLevelName;
            currentLevelName.SetActive(true);
            showLevelName = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (currentLevelName != null)
        {
            if (levelNameTimeRemaining > 0)
            {
                levelNameTimeRemaining -= Time.deltaTime;
            }
            // With no pending title the timer stays at zero, so the name is hidden on every frame.
            if (levelNameTimeRemaining <= 0)
            {
                currentLevelName.SetActive(false);
            }
        }
    }

    public void CallForTitle()
    {
        showLevelName = true;
    }
}
