/*
 * StartBossFight enables the left wall, swaps the normal music for the boss music and activates
 * the boss. Start and Update are empty.
 */
using UnityEngine;

public class BossInitiator : MonoBehaviour
{
    public GameObject boss;
    public GameObject normalMusic;
    public GameObject bossMusic;
    public GameObject leftBossWall;

    void Start()
    {

    }


    void Update()
    {

    }

    public void StartBossFight()
    {
        leftBossWall.SetActive(true);
        normalMusic.SetActive(false);
        bossMusic.SetActive(true);
        boss.SetActive(true);
    }
}
