/*
 * Handles the shooting side of a rivet-pairing mechanic. A click casts a ray from the camera,
 * passes through character colliders, and spawns a projectile that attaches to whatever it hits.
 * Projectiles passed to ProjectileHit are paired in arrival order; each pair is made to attract
 * each other, then ragdoll or artificial gravity on the riveted targets is switched according to
 * whether each end is on a player or a mobile object. The right mouse button and the t and g keys
 * switch the main camera between two culling masks. DestroyRivetsOnRivetedObject removes a
 * target's rivets and restores its gravity.
 */
using System.Collections.Generic;
using UnityEngine;
 
 
 

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Gravity scripts of every projectile passed to ProjectileHit; this class only ever adds to
    /// the list.
    /// </summary>
    private List<Gravity> offProjectiles = new List<Gravity>();

    public GameObject cam;
    public GameObject projectile;
    GameObject deleting;
    RaycastHit hit;
    GameObject shoot;//what we shoot
    /// <summary>
    /// True while a first projectile is waiting for its partner; ProjectileHit clears it after
    /// pairing.
    /// </summary>
    bool shotOne;
    GameObject previousShot;
    public GameObject player;
    int x;

	GameObject currentShot;

	bool dummyBool;
    Gravity previousShotScript;
    Gravity projectileScript;

    RaycastHit hitInfo;

    GameObject dummyRivet;

    public bool paused;
    GameObject gameController;
    public GameObject pauseMenuCanvas;

    int gravMode;
    public int traditionalMode;
    GameObject dummyObject;

    public GameObject crosshairs;

    RaycastHit dummyHitInfo;

    void Start()
    {
        // Masks are built as bit sets: 2 + 1 = 3, shifted left 10, gives 3072 (layers 10 and 11),
        // and inverting it shows every layer except those two. gravMode inverts 1 << 11 and shows
        // every layer except 11. Switching modes therefore only changes whether layer 10 is drawn.
        traditionalMode = 2;//starting gravity mode
        traditionalMode++;
        traditionalMode = traditionalMode << 10;
        traditionalMode = ~traditionalMode;

        gravMode = 1 << 11;
        gravMode = ~gravMode;

        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

    void Update()
    {
        // These keys set the mask directly, without the grounded check or the crosshair update
        // that the right-click toggle applies.
        if (Input.GetKeyDown("t"))
        {
            Camera.main.cullingMask = traditionalMode;
        }
        else if (Input.GetKeyDown("g"))
        {
            Camera.main.cullingMask = gravMode;
        }

        if (!paused)
        {
            // When the first hit is a player or AI character, the ray is recast through it so the
            // rivet lands on what lies behind. If nothing lies behind, the collider is null and no
            // rivet is spawned.
            if (Input.GetKeyDown(KeyCode.Mouse0) && Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hitInfo, Mathf.Infinity))
            {
                if (hitInfo.collider.gameObject.GetComponents<playerMovementt>().Length > 0)
                {
                    hitInfo = RecursiveColliderFlicker();
                }
                else if (hitInfo.collider.gameObject.GetComponents<AIMovement>().Length > 0)
                {
                    hitInfo = RecursiveColliderFlicker();
                }
                if (hitInfo.collider != null)
                {
                    // The spawn rotation takes pitch from the camera and yaw from this object,
                    // with no roll.
                    dummyRivet = Instantiate(projectile, hitInfo.point, Quaternion.Euler(Camera.main.transform.eulerAngles.x, this.transform.eulerAngles.y, 0));
                    dummyRivet.GetComponent<Projectile>().AttachRivet(hitInfo.collider.gameObject, hitInfo.point, hitInfo.normal, this.gameObject);
                }
            }
            // Right click toggles between the two masks only while the player is grounded;
            // crosshairs are hidden in the gravMode view and shown in the traditional view. The
            // else-if keeps one click from toggling twice in the same frame.
            if (Input.GetKeyDown(KeyCode.Mouse1) && Camera.main.cullingMask == traditionalMode && player.GetComponent<playerMovementt>().IsGrounded())
            {
                Camera.main.cullingMask = gravMode;
                if (crosshairs != null)
                {
                    crosshairs.SetActive(false);
                }
        }
            else if (Input.GetKeyDown(KeyCode.Mouse1) && Camera.main.cullingMask == gravMode && player.GetComponent<playerMovementt>().IsGrounded())
            {
                Camera.main.cullingMask = traditionalMode;
                if (crosshairs != null)
                {
                    crosshairs.SetActive(true);
                }
            }


        }



    }
    /// <summary>
    /// Uses the cam field rather than Camera.main and does not pass through characters, so a
    /// character in front of the ray receives the rivet.
    /// </summary>
    public void LaunchRivet()//VR controls convenience function so that external trigger can launch attack, duplicated code inside Update()
    {

        if (!Physics.Raycast(cam.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity))//shoot out a raycast
        {
            return;
        }



        dummyRivet = Instantiate(projectile, hitInfo.point, Quaternion.Euler(cam.transform.eulerAngles.x, this.transform.eulerAngles.y, 0));
        dummyRivet.GetComponent<Projectile>().AttachRivet(hitInfo.collider.gameObject, hitInfo.point, hitInfo.normal, this.gameObject);

        print(hitInfo.collider.gameObject);

    }
    /// <summary>
    /// Pairs projectiles in arrival order: the first is stored and the second is linked to it. If
    /// the stored one has been destroyed (Unity's null check on previousShot), the new one starts a
    /// fresh pair. For example, calls with A, B and C pair A with B, and C waits as the first of
    /// the next pair.
    /// </summary>
    public void ProjectileHit(GameObject projectile)
    {
        offProjectiles.Add(projectile.GetComponent<Gravity>());
        if (!shotOne || previousShot == null)
        {
            previousShot = projectile;
            shotOne = true;
        }
        else
        {
            previousShotScript = previousShot.GetComponent<Gravity>();
            projectileScript = projectile.GetComponent<Gravity>();

            // Only the earlier shot's target is checked here; if it is tagged Paneling, all of its
            // rigidbody constraints are cleared.
            if(previousShot.GetComponent<Projectile>().rivetedObject.tag == "Paneling")
            {
                previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            }

            // Each projectile's Gravity points at the other, so the link runs both ways.
            projectileScript.attractedTo = previousShot;
            previousShotScript.attractedTo = projectile;

            // A mobile target already joined to a rivet owned by another shooter (a Projectile or
            // Projectile_AI with a different player) gets this projectile flagged for destruction.
            // The first such joint ends the scan.
            if(projectileScript.mobile)
            {
                foreach (FixedJoint j in projectile.GetComponent<Projectile>().rivetedObject.GetComponents<FixedJoint>())
                {
                    if(j.connectedBody.gameObject.GetComponents<Projectile>().Length>0)
                    {
                        if(j.connectedBody.gameObject.GetComponent<Projectile>().player != this.gameObject)
                        {
                            projectile.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                    else if(j.connectedBody.gameObject.GetComponents<Projectile_AI>().Length>0)
                    {
                        if(j.connectedBody.gameObject.GetComponent<Projectile_AI>().player != this.gameObject)
                        {
                            projectile.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                }
            }
            // Same ownership check, applied to the earlier shot.
            if (previousShotScript.mobile)
            {
                foreach (FixedJoint j in previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<FixedJoint>())
                {
                    if (j.connectedBody.gameObject.GetComponents<Projectile>().Length > 0)
                    {
                        if (j.connectedBody.gameObject.GetComponent<Projectile>().player != this.gameObject)
                        {
                            previousShot.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                    else if (j.connectedBody.gameObject.GetComponents<Projectile_AI>().Length>0)
                    {
                        if (j.connectedBody.gameObject.GetComponent<Projectile_AI>().player != this.gameObject)
                        {
                            previousShot.GetComponent<Projectile>().TurnOnDestroy();
                            break;
                        }
                    }
                }
            }

            if (projectileScript.playerConnected)//if the right click rivet is connected to the player
            {
                // The alert name comes from the PlayerInfo found on the riveted object or its
                // parents; each player-connected end raises one alert.
                gameObject.GetComponentInChildren<UIArrange>().CreateAlert("RIVETED " + projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<PlayerInfo>().name);
            }
            if (previousShotScript.playerConnected)
            {
                gameObject.GetComponentInChildren<UIArrange>().CreateAlert("RIVETED " + previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInParent<PlayerInfo>().name);
            }




            // The effect depends on whether each end is on a player, a mobile object or neither.
            // Two players: TurnOnRagdoll on both and AI artificial gravity off. Player plus
            // mobile: the mobile target's ArtificialGravity is turned off. Player plus neither:
            // TurnOnRagdoll on the player end. Mobile plus mobile: nothing changes. Mobile plus
            // neither: the mobile target's gravity is turned off. Neither on both: nothing
            // changes.
            if (projectileScript.playerConnected)
            {
                if(previousShotScript.playerConnected)
                {
                    if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    if(previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitch_AI>().Length >0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }

                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    if(projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitch_AI>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }
                }
                else if(previousShotScript.mobile)
                {
                    if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                    {
                        previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
                else
                {
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(false);
                    }
                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                    }
                }
            }
            else if(projectileScript.mobile)
            {
                if (previousShotScript.playerConnected)
                {

                    if (projectile.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
                else if(previousShotScript.mobile)
                {
                   
                }
                else
                {
                    if(projectile.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length >0)
                    {
                        projectile.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                    }
                }
            }
            else if(previousShotScript.playerConnected)
            {
                if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
                {
                    // This branch passes true to RagdollSwitchTest, where every other call passes
                    // false.
                    previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll(true);
                }
                if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
                {
                    previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll(false);
                    previousShot.GetComponent<Projectile>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
                }
            }
            else if(previousShotScript.mobile)
            {
                if (previousShot.GetComponent<Projectile>().rivetedObject.GetComponents<ArtificialGravity>().Length > 0)
                {
                    previousShot.GetComponent<Projectile>().rivetedObject.GetComponent<ArtificialGravity>().gravityOn = false;
                }
            }
            // Clearing shotOne makes the next call start a new pair; previousShot stays set but is
            // ignored.
            shotOne = false;
        }
        
    }

    /// <summary>
    /// Destroys every rivet joined to input through a FixedJoint, whether player- or AI-owned, then
    /// turns input's ArtificialGravity back on if it has one.
    /// </summary>
    public void DestroyRivetsOnRivetedObject(GameObject input)
    {
        foreach(FixedJoint j in input.GetComponents<FixedJoint>())
        {
            if(j.connectedBody.gameObject.GetComponents<Projectile>().Length>0)
            {
                j.connectedBody.gameObject.GetComponent<Projectile>().DestroyThis();
            }
            else if(j.connectedBody.gameObject.GetComponents<Projectile_AI>().Length>0)
            {
                j.connectedBody.gameObject.GetComponent<Projectile_AI>().DestroyThis();
            }
        }

        if(input.GetComponents<ArtificialGravity>().Length > 0)
        {
            input.GetComponent<ArtificialGravity>().gravityOn = true;
        }
    }

    /// <summary>
    /// Only sets the flag; while it is true, Update ignores mouse clicks but still handles the t
    /// and g keys.
    /// </summary>
    public void Pause(bool input)
    {
        paused = input;
    }

    /// <summary>
    /// Finds what the camera ray hits behind characters. On a character hit it calls
    /// FlickerColliders(true) on that character, recasts, then calls FlickerColliders(false) and
    /// returns the deeper hit. Stacked characters recurse and are restored in reverse order: with a
    /// player, then an AI, then a wall, both characters are flickered in turn, the wall hit is
    /// returned, and the AI and then the player are restored. A miss returns a hit whose collider
    /// is null.
    /// </summary>
    RaycastHit RecursiveColliderFlicker()
    {
        RaycastHit hit;
        if (!Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity))
        {
            return hit;
        }
        print(hit.collider.gameObject);
        if (hit.collider.gameObject.GetComponents<AIMovement>().Length > 0)
        {
            hit.collider.gameObject.GetComponent<AIMovement>().FlickerColliders(true);
            RaycastHit tempHit = RecursiveColliderFlicker();
            hit.collider.gameObject.GetComponent<AIMovement>().FlickerColliders(false);
            print(tempHit.collider);
            return tempHit;
        }
        else if (hit.collider.gameObject.GetComponents<playerMovementt>().Length > 0)
        {
            hit.collider.gameObject.GetComponent<playerMovementt>().FlickerColliders(true);
            RaycastHit tempHit = RecursiveColliderFlicker();
            hit.collider.gameObject.GetComponent<playerMovementt>().FlickerColliders(false);
            print(tempHit.collider);
            return tempHit;
        }
        else
        {
            return hit;
        }
    }
}
