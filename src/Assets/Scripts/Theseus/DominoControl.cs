using UnityEngine;

//Used for Treasure Trove's map
// This is attached to the hazard topper robot, which sweeps in the arena
public class DominoControl : MonoBehaviour {

    private void OnCollisionEnter(Collision collision)
    {
        //Turn on ragdoll of either script
        if(collision.gameObject.tag == "Player")
        {
            // RagdollSwitchTest is checked first, so an object that has both components only gets
            // that one switched on.
            if(collision.gameObject.GetComponents<RagdollSwitchTest>().Length > 0)
            {
                collision.gameObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
            }
            else if (collision.gameObject.GetComponents<RagdollSwitch_AI>().Length > 0)
            {
                collision.gameObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll(false);
            }
        }
    }
}
