/*
 * Switches an AI character between animator control and a physics ragdoll, then blends it back
 * into a get-up animation. Awake collects the limb rigidbodies and the pose transforms, makes the
 * limbs kinematic and adds the helper components they need. A TurnOnRagdoll variant frees the
 * limbs and puts AIMovement in ragdoll mode. Update then waits until the first limb has been slow
 * for a second and calls TurnOffRagdoll, which moves the root, picks a belly or back get-up and
 * records the current pose. Later frames slerp that pose toward a stored pose and hand control
 * back to the animator and AIMovement.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollSwitch_AI : MonoBehaviour
{
    public Camera cam;

    public enum CurrentMode
    {
        controller,
        ragdoll
    }

    enum GetUpPhase
    {
        belly,
        back
    }

    GetUpPhase currentPhase;

    /// <summary>
    /// Order matters: the index here is shared with AllTransformList, AllRotationPlaceholder,
    /// RotationSet and GetUpBackRotationSet, and element 0 is used as the hip. Both rotation sets
    /// need at least as many entries as this list.
    /// </summary>
    public List<GameObject> AllLimbList;
    /// <summary>
    /// Element 0's rigidbody is used for rest detection and also gets the extra launch impulse.
    /// </summary>
    public List<GameObject> LimbList;
    List<Rigidbody> RigidbodyList;
    List<Transform> AllTransformList;
    /// <summary>
    /// Local rotations captured in TurnOffRagdoll; they are the start pose of the get-up blend and
    /// are cleared when it ends.
    /// </summary>
    List<Quaternion> AllRotationPlaceholder;
    public List<Quaternion> RotationSet;
    public List<Quaternion> GetUpBackRotationSet;
    public Vector3 HipPlaceholder;

    Vector3 HipStore;
    Animator anim;
    Vector3 footSet;
    GameObject cube;
    Vector3 hipOffset;
    Vector3 currentActingForce;
    Quaternion standUpRotation;
    /// <summary>
    /// Seconds the first limb must stay below 1 unit/s before getting up; reset to 1 whenever it
    /// moves faster.
    /// </summary>
    float getUpTimer;
    bool ragdoll;
    Quaternion placeholder;
    bool getting_up;

    float lerpRatio;
    int iterator;
    string printString;
    Vector3 forwardDirection, vectorReference, before, after;
    bool printed, takePicture, paused;
    /// <summary>
    /// Seconds from ragdoll start until DestroyAttachedRivets runs.
    /// </summary>
    float rivetTimer;

    AIMovement playerScript;

    public CurrentMode mode;


    // Use this for initialization
    void Awake()
    {
        RigidbodyList = new List<Rigidbody>();
        AllTransformList = new List<Transform>();
        AllRotationPlaceholder = new List<Quaternion>();
        playerScript = GetComponent<AIMovement>();
        mode = CurrentMode.controller;

        hipOffset = new Vector3(-0.002753205f, -3.990206f, 0.0f);

        foreach (GameObject i in LimbList)
        {
            RigidbodyList.Add(i.GetComponent<Rigidbody>());
        }

        foreach (GameObject i in AllLimbList)
        {
            AllTransformList.Add(i.GetComponent<Transform>());
        }

        // Limbs start kinematic with built-in gravity off so the animator drives them;
        // ArtificialGravity supplies gravity once its gravityOn is set.
        foreach (Rigidbody i in RigidbodyList)
        {
            i.useGravity = false;
            i.isKinematic = true;
            i.gameObject.AddComponent<ArtificialGravity>();
            i.gameObject.AddComponent<RigidbodyPause>();
            i.gameObject.AddComponent<DominoControl>();
            i.GetComponent<DominoControl>().enabled = false;
        }
        anim = GetComponent<Animator>();
        getting_up = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!paused && mode == CurrentMode.ragdoll)
        {
            // Fires once as the timer crosses zero; after that it stays at or below zero and is
            // skipped.
            if (rivetTimer > 0f)
            {
                rivetTimer -= Time.deltaTime;

                if (rivetTimer <= 0f)
                {
                    DestroyAttachedRivets();
                }
            }

            if (getting_up)
            {
                if (currentPhase == GetUpPhase.belly)
                {
                    iterator = 0;

                    // lerpRatio falls from 1 at 3 per second, so the blend lasts about a third of
                    // a second, e.g. 0.05 per frame at 60 fps gives 20 frames.
                    lerpRatio -= 3.0f * Time.deltaTime;

                    if (lerpRatio < 0.0f)
                    {
                        lerpRatio = 0.0f;
                    }

                    foreach (Transform i in AllTransformList)
                    {
                        // The belly blend skips index 0 (the hip); the back blend below includes
                        // it.
                        if (iterator > 0)
                        {
                            // Ratio 1 gives the captured ragdoll pose and ratio 0 gives the
                            // RotationSet pose.
                            i.localRotation = Quaternion.Slerp(RotationSet[iterator], AllRotationPlaceholder[iterator], lerpRatio);
                        }
                        iterator++;
                    }

                    // At the end the root takes the stand-up rotation, the get-up clip starts, and
                    // JumpFinding and both modes return to controller.
                    if (lerpRatio <= 0.0f)
                    {
                        transform.rotation = standUpRotation;

                        anim.Play("get_up_belly");
                        anim.enabled = true;
                        getting_up = false;
                        AllRotationPlaceholder.Clear();

                        GetComponent<JumpFinding>().enabled = true;
                        playerScript.SwitchModes(AIMovement.CurrentMode.controller);
                        mode = CurrentMode.controller;
                    }
                }
                else if (currentPhase == GetUpPhase.back)
                {
                    iterator = 0;
                    lerpRatio -= 3.0f * Time.deltaTime;

                    if (lerpRatio < 0.0f)
                    {
                        lerpRatio = 0.0f;
                    }
                    foreach (Transform i in AllTransformList)
                    {
                        i.localRotation = Quaternion.Slerp(GetUpBackRotationSet[iterator], AllRotationPlaceholder[iterator], lerpRatio);
                        iterator++;
                    }

                    if (lerpRatio <= 0.0f)
                    {
                        transform.rotation = standUpRotation;

                        anim.enabled = true;
                        anim.Play("get_up_back");

                        getting_up = false;
                        AllRotationPlaceholder.Clear();


                        GetComponent<JumpFinding>().enabled = true;

                        playerScript.SwitchModes(AIMovement.CurrentMode.controller);
                        mode = CurrentMode.controller;
                    }
                }
            }

            // ragdoll is true only from TurnOnRagdoll to TurnOffRagdoll, while mode stays ragdoll
            // through the blend as well.
            if (ragdoll)
            {
                if (RigidbodyList[0].velocity.magnitude < 1.0f)
                {
                    getUpTimer -= Time.deltaTime;
                }
                else
                {
                    getUpTimer = 1.0f;
                }
                // Needs an object tagged GameController with PlayerControl; it is looked up each
                // frame, and no get-up starts during the "Ending" stage.
                if (getUpTimer < 0.0f && GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerControl>().GetCurrentStage() != "Ending")
                {
                    TurnOffRagdoll();
                }
            }
        }

        // Runs in every mode: once the get_up_belly clip's normalized time passes 1, the getup
        // bool set in TurnOffRagdoll is cleared.
        if (anim.enabled && anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1
            && anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "get_up_belly")
        {
            anim.SetBool("getup", false);
        }
    }

    /// <summary>
    /// The argument turns each limb's ArtificialGravity on or off, and the velocities are zeroed so
    /// the ragdoll starts at rest.
    /// </summary>
    public void TurnOnRagdoll(bool input)
    {
        rivetTimer = 2.0f;
        playerScript.SwitchModes(AIMovement.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1.0f;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;

        foreach (Rigidbody i in RigidbodyList)
        {
            i.isKinematic = false;
            i.GetComponent<ArtificialGravity>().gravityOn = input;
            i.velocity = Vector3.zero;
        }
        GetComponent<JumpFinding>().enabled = false;
    }

    public void TurnOnRagdoll(Vector3 acceleration, Rigidbody collidingBody, bool input)
    {
        rivetTimer = 2.0f;
        playerScript.SwitchModes(AIMovement.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1.0f;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;

        foreach (Rigidbody i in RigidbodyList)
        {
            i.isKinematic = false;
            i.GetComponent<ArtificialGravity>().gravityOn = input;
            i.velocity = Vector3.zero;
        }
        // The impulse is added after the limbs become non-kinematic, so it can move collidingBody.
        collidingBody.AddForce(acceleration, ForceMode.Impulse);
        GetComponent<JumpFinding>().enabled = false;
    }

    public void TurnOnRagdollLaunch(Vector3 acceleration, Rigidbody collidingBody, bool input)
    {
        rivetTimer = 2.0f;
        playerScript.SwitchModes(AIMovement.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1.0f;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;

        foreach (Rigidbody i in RigidbodyList)
        {
            i.isKinematic = false;
            i.GetComponent<ArtificialGravity>().gravityOn = input;
            i.velocity = Vector3.zero;
        }
        collidingBody.AddForce(acceleration, ForceMode.Impulse);

        // The launch variant also pushes limb 0 with the same impulse.
        RigidbodyList[0].AddForce(acceleration, ForceMode.Impulse);

        GetComponent<JumpFinding>().enabled = false;
    }

    /// <summary>
    /// For every FixedJoint under this object, re-enables gravity on all limbs and zeroes their
    /// velocity, then destroys the connected body's Gravity.attractedTo target, the connected
    /// object and the joint. Every child ArtificialGravity is switched on at the end. A connected
    /// body needs a Gravity component.
    /// </summary>
    public void DestroyAttachedRivets()
    {
        foreach (FixedJoint i in GetComponentsInChildren<FixedJoint>())
        {
            foreach (Rigidbody j in RigidbodyList)
            {
                j.GetComponent<ArtificialGravity>().gravityOn = true;
                j.velocity = Vector3.zero;
            }
            if (i.connectedBody)
            {
                if (i.connectedBody.GetComponent<Gravity>().attractedTo && i.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>()
                    && i.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>())
                {
                }
                Destroy(i.connectedBody.GetComponent<Gravity>().attractedTo);
                Destroy(i.connectedBody.gameObject);

            }

            Destroy(i);

        }
        foreach (ArtificialGravity i in GetComponentsInChildren<ArtificialGravity>())
        {
            i.gravityOn = true;
        }
    }

    public void TurnOffRagdoll()
    {

        // The gravity vector is read from the first limb before the rivets are removed.
        Vector3 gravity = RigidbodyList[0].GetComponent<ArtificialGravity>().gravity;
        DestroyAttachedRivets();
        foreach (Rigidbody i in RigidbodyList)
        {
            i.isKinematic = true;
        }
        ragdoll = false;
        // The hip's world position is saved and written back after the root moves, so the hip does
        // not shift with it.
        hipOffset = AllTransformList[0].position;
        // The root is placed 4.3 gravity-lengths against gravity from the hip, e.g. gravity
        // (0,-1,0) and hip (2,1,0) give (2,5.3,0).
        transform.position = AllTransformList[0].position - 4.3f * gravity;
        print(transform.position);
        GetComponent<AIMovement>().gravity = gravity;
        AllTransformList[0].position = hipOffset;
        forwardDirection = AllTransformList[0].up;
        vectorReference = new Vector3(0.0f, 1.0f, 0.0f);
        Vector3.OrthoNormalize(ref vectorReference, ref forwardDirection);
        // The root's up axis is turned against gravity, and standUpRotation is taken from that.
        transform.up = -gravity;
        standUpRotation = transform.rotation;

        // The phase depends on the hip's right axis: within 90° of world up means back (yaw +90°),
        // otherwise belly (yaw −90°). For example, a right axis pointing straight up gives 0°, so
        // back.
        if (Vector3.Angle(AllTransformList[0].right, new Vector3(0.0f, 1.0f, 0.0f)) < 90.0f)
        {
            currentPhase = GetUpPhase.back;
            standUpRotation *= Quaternion.Euler(0.0f, 90.0f, 0.0f);
            print("back");
        }
        else
        {
            currentPhase = GetUpPhase.belly;
            standUpRotation *= Quaternion.Euler(0.0f, -90.0f, 0.0f);
            print("belly");
        }

        // The animator stays off during the blend, and getup is set in advance for when it
        // restarts.
        anim.enabled = false;
        anim.SetBool("getup", true);
        getting_up = true;
        lerpRatio = 1.0f;
        iterator = 0;
        AllRotationPlaceholder.Clear();
        // Records the pose the blend starts from, one entry per AllTransformList element.
        foreach (Transform i in AllTransformList)
        {
            AllRotationPlaceholder.Add(i.localRotation);
        }
    }

    public void Pause(bool input)
    {
    }

    /// <summary>
    /// Affects every ArtificialGravity in children, including those added in Awake.
    /// </summary>
    public void ArtificialGravityMode(bool input)
    {
        foreach (ArtificialGravity i in GetComponentsInChildren<ArtificialGravity>())
        {
            i.gravityOn = input;
        }
    }
}
