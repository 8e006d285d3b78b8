/*
 * Makes the camera follow the player on each axis separately, and only while the player's
 * coordinate is strictly inside the configured extremes. Following stops while fightingBoss is
 * true or no player is assigned.
 */
using UnityEngine;

public class CameraFunctions : MonoBehaviour
{
    [SerializeField] private MomentumPlatforming playerCharacter;

    [SerializeField] private float leftExtreme;
    [SerializeField] private float rightExtreme;

    [SerializeField] private float lowExtreme;
    [SerializeField] private float highExtreme;

    public bool fightingBoss;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (playerCharacter != null && fightingBoss == false)
        {
            // Outside a range, that axis keeps its last value. With leftExtreme 0 and rightExtreme
            // 100, a player at x 120 leaves the camera at whatever x it had when the player passed
            // 100.
            if (playerCharacter.transform.position.x > leftExtreme && playerCharacter.transform.position.x < rightExtreme)
            {
                transform.position = new Vector3(playerCharacter.transform.position.x, transform.position.y, transform.position.z);
            }

            if (playerCharacter.transform.position.y > lowExtreme && playerCharacter.transform.position.y < highExtreme)
            {
                transform.position = new Vector3(transform.position.x, playerCharacter.transform.position.y, transform.position.z);
            }
        }
    }

    /// <summary>
    /// Looks up a MomentumPlatforming in the scene and makes it the follow target, so a replaced
    /// player can be picked up again.
    /// </summary>
    public void GoToCharacter()
    {
        playerCharacter = FindObjectOfType<MomentumPlatforming>();
    }
}
