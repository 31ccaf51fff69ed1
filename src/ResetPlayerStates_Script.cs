/*
 * Refills the player's static health and ammo when this object's collider enters a pickup trigger,
 * using the same values that PlayerController_Script sets in Start. It logs every trigger it
 * enters.
 */
using System;
[Serializable]
public class ResetPlayerStates_Script : UnityEngine.MonoBehaviour
{
    public virtual void  Start ()
    {}
    public virtual void  Update ()
    {}
    public virtual void  OnTriggerEnter ( UnityEngine.Collider other  )
    {
        UnityEngine.Debug.Log("Colliding");
        if (other.tag == "healthKit")
            PlayerController_Script.playerHealtBarWidht = 300;
        if (other.tag == "bulletsKit") {
            PlayerController_Script.currentMagzine_bulletsCount = 30;
            PlayerController_Script.totalBullets = 90;
        }
    }
    public virtual void  Main ()
    {}
}
