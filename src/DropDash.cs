/*
 * Adds a drop-dash charge to the MomentumPlatforming on the same object while its state is
 * AERIALABILITYRIGHT or AERIALABILITYLEFT. Releasing Jump in the air cancels the charge and
 * returns to plain airborne. Landing turns the charge into speed in the facing direction and picks
 * a rolling state from the ground flags.
 */
using UnityEngine;
using static MomentumPlatforming;

public class DropDash : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (GetComponent<MomentumPlatforming>().currentBehavior == sonicBehavior.AERIALABILITYRIGHT)
        {
            Debug.Log("Drop-dashing.");
            // Charge grows at 7 times acceleration per second. With acceleration 10, holding for
            // half a second stores 35.
            GetComponent<MomentumPlatforming>().spinDashCharge += Time.deltaTime * 7 * (GetComponent<MomentumPlatforming>().acceleration);

            if (Input.GetButtonUp("Jump"))
            {
                GetComponent<MomentumPlatforming>().spinDashCharge = 0;
                GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.AIRBORNRIGHT;
            }

            // On landing the charge becomes currentRightSpeed and is cleared. The flags are
            // checked in order, so if several are true the last one wins. Ground sloping down to
            // the left is uphill for a rightward roll.
            if (GetComponent<MomentumPlatforming>().touchingGround)
            {
                GetComponent<MomentumPlatforming>().currentRightSpeed = GetComponent<MomentumPlatforming>().spinDashCharge;
                GetComponent<MomentumPlatforming>().spinDashCharge = 0;

                if (GetComponent<MomentumPlatforming>().groundIsLevel)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.LEVELROLLINGRIGHT;
                }
                if (GetComponent<MomentumPlatforming>().groundSlopesDownLeft)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.UPHILLROLLINGRIGHT;
                }
                if (GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.DOWNHILLROLLINGRIGHT;
                }
            }
        }

        // This mirrors the block above. The charge feeds currentLeftSpeed, and ground sloping down
        // to the left now counts as downhill.
        if (GetComponent<MomentumPlatforming>().currentBehavior == sonicBehavior.AERIALABILITYLEFT)
        {
            Debug.Log("Drop-dashing.");
            GetComponent<MomentumPlatforming>().spinDashCharge += Time.deltaTime * 7 * (GetComponent<MomentumPlatforming>().acceleration);

            if (Input.GetButtonUp("Jump"))
            {
                GetComponent<MomentumPlatforming>().spinDashCharge = 0;
                GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.AIRBORNLEFT;
            }

            if (GetComponent<MomentumPlatforming>().touchingGround)
            {
                GetComponent<MomentumPlatforming>().currentLeftSpeed = GetComponent<MomentumPlatforming>().spinDashCharge;
                GetComponent<MomentumPlatforming>().spinDashCharge = 0;

                if (GetComponent<MomentumPlatforming>().groundIsLevel)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.LEVELROLLINGLEFT;
                }

                if (GetComponent<MomentumPlatforming>().groundSlopesDownLeft)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.DOWNHILLROLLINGLEFT;
                }

                if (GetComponent<MomentumPlatforming>().groundSlopesDownRight)
                {
                    GetComponent<MomentumPlatforming>().currentBehavior = sonicBehavior.UPHILLROLLINGLEFT;
                }
            }
        }
    }
}
