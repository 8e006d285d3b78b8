/*
 * A three-option menu cursor, where each option shows its own highlight object. Vertical input
 * moves the cursor around a cycle, and Submit or Jump sends that option's number (1, 2 or 3) to
 * ManageCharacters.SetCharacter. canSwitchCharacters latches so that one push moves the cursor
 * only once.
 */
using UnityEngine;

public class SelectCharacter : MonoBehaviour
{
    public ManageCharacters characterManager;
    public GameObject sonicSelection;
    public GameObject tailsSelection;
    public GameObject knucklesSelection;
    /// <summary>
    /// Cleared after each move and set again only when the vertical axis reads exactly zero.
    /// </summary>
    public bool canSwitchCharacters;

    public enum selectableCharacters { SONIC, TAILS, KNUCKLES}
    public selectableCharacters currentCharacter;
    // Start is called before the first frame update
    void Start()
    {
        characterManager = FindObjectOfType<ManageCharacters>();
        // Only this option's highlight is turned on here, so the other two highlights start in
        // whatever state the scene gives them.
        currentCharacter = selectableCharacters.SONIC;
        sonicSelection.SetActive(true);
        canSwitchCharacters = true;
    }

    // Update is called once per frame
    void Update()
    {

        // The three blocks run in sequence, so after a move a later block's checks also run in the
        // same frame. The cleared latch keeps the cursor from moving twice.
        if (currentCharacter == selectableCharacters.SONIC) 
        {
            // Any nonzero axis value, however small, keeps the latch closed.
            if (Input.GetAxis("Vertical") == 0)
            {
                canSwitchCharacters = true;
            }

            // Up moves from the first option to the third, and down moves to the second.
            if (Input.GetAxis("Vertical") > 0 && canSwitchCharacters)
            {
                sonicSelection.SetActive(false);
                knucklesSelection.SetActive(true);
                currentCharacter = selectableCharacters.KNUCKLES;
                canSwitchCharacters = false;
            }

            if (Input.GetAxis("Vertical") < 0 && canSwitchCharacters)
            {
                sonicSelection.SetActive(false);
                tailsSelection.SetActive(true);
                currentCharacter = selectableCharacters.TAILS;
                canSwitchCharacters = false;
            }

            // Submit and Jump act the same, and either may call SetCharacter on every frame it is
            // pressed.
            if (Input.GetButtonDown("Submit")) 
            {
                characterManager.SetCharacter(1);
            }

            if (Input.GetButtonDown("Jump")) 
            {
                characterManager.SetCharacter(1);
            }
        }

        if (currentCharacter == selectableCharacters.TAILS)
        {
            if (Input.GetAxis("Vertical") == 0)
            {
                canSwitchCharacters = true;
            }

            // Up from the second option returns to the first, and down goes to the third, closing
            // the cycle.
            if (Input.GetAxis("Vertical") > 0 && canSwitchCharacters)
            {
                tailsSelection.SetActive(false);
                sonicSelection.SetActive(true);
                currentCharacter = selectableCharacters.SONIC;
                canSwitchCharacters = false;
            }

            if (Input.GetAxis("Vertical") < 0 && canSwitchCharacters)
            {
                tailsSelection.SetActive(false);
                knucklesSelection.SetActive(true);
                currentCharacter = selectableCharacters.KNUCKLES;
                canSwitchCharacters = false;
            }

            // 2 is the number sent for this middle option.
            if (Input.GetButtonDown("Submit")) 
            {
                characterManager.SetCharacter(2);
            }

            if (Input.GetButtonDown("Jump")) 
            {
                characterManager.SetCharacter(2);
            }
        }

        if (currentCharacter == selectableCharacters.KNUCKLES)
        {
            if (Input.GetAxis("Vertical") == 0)
            {
                canSwitchCharacters = true;
            }

            // Up from the third option goes to the second, and down wraps to the first.
            if (Input.GetAxis("Vertical") > 0 && canSwitchCharacters)
            {
                knucklesSelection.SetActive(false);
                tailsSelection.SetActive(true);
                currentCharacter = selectableCharacters.TAILS;
                canSwitchCharacters = false;
            }

            if (Input.GetAxis("Vertical") < 0 && canSwitchCharacters)
            {
                knucklesSelection.SetActive(false);
                sonicSelection.SetActive(true);
                currentCharacter = selectableCharacters.SONIC;
                canSwitchCharacters = false;
            }

            if (Input.GetButtonDown("Submit"))
            {
                // 3 is the number sent for the last option.
                characterManager.SetCharacter(3);
            }

            if (Input.GetButtonDown("Jump"))
            {
                characterManager.SetCharacter(3);
            }
        }
    }
}
