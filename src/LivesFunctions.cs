using UnityEngine;

public class LivesFunctions : MonoBehaviour
{
    static int lifeAmount;
    public int ringsToExtraLife;

    public bool clickToDisplayLives;
    // Start is called before the first frame update
    void Start()
    {
        ringsToExtraLife = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (clickToDisplayLives)
        {
            clickToDisplayLives = false;
            Debug.Log("Sonic has " + lifeAmount + " lives.");
        }
    }

    public int displayLives()
    {
        return lifeAmount;
    }
    public void AlterLives(int livesAlter)
    {
        lifeAmount += livesAlter;
    }
}
