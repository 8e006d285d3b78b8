/*
 * Activates the character chosen through SetCharacter (1, 2 or 3) when a scene starts, moves the
 * camera to it, and grants five lives once at game start. Static fields carry the choice and the
 * start flag across scene loads, so SetCharacter must run before the next scene's Start.
 */
using UnityEngine;

public class ManageCharacters : MonoBehaviour
{
    static int currentCharacterInt;
    static int characterLivesInt;
    public GameObject sonic;
    public GameObject tails;
    public GameObject knuckles;

    public bool startGameNextLevel;
    static bool gameStarted;
    public LivesFunctions lifeContainer;
    public CameraFunctions camera;

    // Start is called before the first frame update
    void Start()
    {
        lifeContainer = FindObjectOfType<LivesFunctions>();
        camera = FindObjectOfType<CameraFunctions>();

        if (currentCharacterInt == 1 && sonic != null)
        {
            sonic.SetActive(true);
            if (camera != null)
            {
                camera.GoToCharacter();
            }
        }
        if (currentCharacterInt == 2 && tails != null)
        {
            tails.SetActive(true);
            if (camera != null)
            {
                camera.GoToCharacter();
            }
        }
        if (currentCharacterInt == 3 && knuckles != null)
        {
            knuckles.SetActive(true);
            if (camera != null)
            {
                camera.GoToCharacter();
            }
        }

        // The static flag is cleared only when a LivesFunctions exists, so the five lives wait for
        // the first scene that has one.
        if (startGameNextLevel)
        {
            startGameNextLevel = false;
            gameStarted = true;
        }
        if (gameStarted && lifeContainer != null)
        {
            gameStarted = false;
            lifeContainer.AlterLives(5);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetCharacter(int selectedCharacterInt)
    {
        // The choice is stored before the scene loads, and any value other than 1 to 3 activates
        // no character.
        currentCharacterInt = selectedCharacterInt;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Intro Cutscene");
    }
}
