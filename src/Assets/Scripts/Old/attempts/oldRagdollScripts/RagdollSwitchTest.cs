/*
 * Switches a character between animated control and a physics ragdoll and back. Awake collects
 * limb rigidbodies and transforms and makes the limbs kinematic with helper components. The
 * TurnOnRagdoll methods make the limbs dynamic, disable the Animator and start a 2-second rivet
 * timer. While ragdolled, Update keeps the camera above the first limb and releases rivets when
 * the timer runs out. It calls TurnOffRagdoll once that limb has been slow for a second.
 * TurnOffRagdoll captures the pose and picks a belly or back phase. Update then blends the limbs
 * into a stored get-up pose before playing the get-up clip and returning to controller mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollSwitchTest : MonoBehaviour
{
    public enum CurrentMode {controller, ragdoll};
    public CurrentMode mode;
    playerMovementt controls;
    /// <summary>
    /// AllLimbList order sets the index shared with RotationSet, GetUpBackRotationSet and
    /// AllRotationPlaceholder, and entry 0 is treated as the hip. Both rotation sets need at least
    /// as many entries as this list.
    /// </summary>
    public List<GameObject> AllLimbList;
    /// <summary>
    /// Each entry must carry a Rigidbody. Entry 0 is the body the ragdoll camera follows, and its
    /// speed decides when to get up.
    /// </summary>
    public List<GameObject> LimbList;
    List<Rigidbody> RigidbodyList;
    List<Transform> AllTransformList;
    public List<Quaternion> RotationSet;
    public List<Quaternion> GetUpBackRotationSet;
    public Vector3 HipPlaceholder;
    Vector3 HipStore;
    List<Quaternion> AllRotationPlaceholder;
    Animator anim;
    enum GetUpPhase {belly, back};
    Vector3 footSet;
    GameObject cube;
    Vector3 hipOffset;
    private GetUpPhase currentPhase;
    private Vector3 currentActingForce;
    private Quaternion standUpRotation;
    private float getUpTimer;
    private bool ragdoll;
    private Quaternion placeholder;
    private bool getting_up = false;
    private float lerpRatio;
    private int iterator;
    private string printString;
    private Vector3 forwardDirection;
    private Vector3 vectorReference;
    private GameObject cam;
    private Vector3 before;
    private Vector3 after;
    private bool printed;
    private bool takePicture;
    private bool paused;
    private float rivetTimer;

    void Awake() {
        cam = GetComponentInChildren<Camera>().gameObject;
        RigidbodyList = new List<Rigidbody>();
        AllTransformList = new List<Transform>();
        AllRotationPlaceholder = new List<Quaternion>();
        controls = GetComponent<playerMovementt>();
        mode = CurrentMode.controller;
        hipOffset = new Vector3(-0.002753205f, -3.990206f, 0);
        foreach (var limb in LimbList) {
            RigidbodyList.Add(limb.GetComponent<Rigidbody>());
        }
        foreach (var limb in AllLimbList) {
            AllTransformList.Add(limb.GetComponent<Transform>());
        }
        // Limbs start kinematic so the Animator drives them, with Unity gravity off.
        // ArtificialGravity, given the map from controls, supplies gravity during the ragdoll, and
        // DominoControl is added disabled.
        foreach (var limb in RigidbodyList) {
            limb.useGravity = false;
            limb.isKinematic = true;
            limb.gameObject.AddComponent<ArtificialGravity>();
            limb.gameObject.GetComponent<ArtificialGravity>().SetMap(controls.currentMap);
            limb.gameObject.AddComponent<RigidbodyPause>();
            limb.gameObject.AddComponent<DominoControl>();
            limb.gameObject.GetComponent<DominoControl>().enabled = false;

        }
        anim = GetComponent<Animator>();
        getting_up = false;


    }

    

    // Update is called once per frame
    void Update()
    {
        if (!paused) {
            if (mode == CurrentMode.ragdoll) {
                // The camera sits 4 units along this object's up and 1 unit back along its forward
                // from the first limb, and looks at that limb.
                cam.transform.position = LimbList[0].transform.position + transform.up * (4) - transform.forward;
                cam.transform.LookAt(LimbList[0].transform);
                // The timer is set to 2 when the ragdoll starts. The frame it crosses zero
                // releases the rivets once, and afterwards it stays at or below zero so this does
                // not repeat.
                if (rivetTimer > 0) {
                    rivetTimer = rivetTimer - Time.deltaTime;
                    if (rivetTimer <= 0) {
                        DestroyAttachedRivets();
                    }
                }

                if (getting_up) {
                    if (currentPhase == GetUpPhase.belly) {
                        iterator = 0;
                        // lerpRatio falls from 1 at 3 per second, so blending from the captured
                        // pose to the stored get-up pose takes about a third of a second. Clamping
                        // at 0 lands the last frame exactly on the stored pose.
                        lerpRatio = lerpRatio - 3.0f * Time.deltaTime;
                        if (lerpRatio < 0.0f)
                        {
                            lerpRatio = 0;
                        }
                        foreach (var limb in AllTransformList)
                        {
                            // Index 0, the hip, is skipped so it keeps its captured rotation. The
                            // back phase below blends it too.
                            if (iterator > 0)
                            {
                                limb.localRotation = Quaternion.Slerp(RotationSet[iterator], AllRotationPlaceholder[iterator], lerpRatio);
                                
                            }
                            iterator++;
                        }

                        if (lerpRatio <= 0.0f)
                        {
                            // Once the blend is done, the root turns to standUpRotation and the
                            // Animator plays the matching get-up clip starting from the stored
                            // pose. Movement, the camera mask and camera placement then return to
                            // controller mode.
                            transform.rotation = standUpRotation;
                            anim.Play("get_up_belly");
                            anim.enabled = true;
                            getting_up = false;
                            AllRotationPlaceholder.Clear();
                            controls.SwitchModes(playerMovementt.CurrentMode.controller);
                            cam.GetComponent<Camera>().cullingMask = GetComponent<PlayerScript>().traditionalMode;
                            cam.transform.localPosition = Vector3.zero;
                            cam.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            mode = CurrentMode.controller;
                        }


                    }
                    else if (currentPhase == GetUpPhase.back) {
                        iterator = 0;
                        lerpRatio = lerpRatio - 3.0f * Time.deltaTime;
                        if (lerpRatio < 0.0f)
                        {
                            lerpRatio = 0;
                        }
                        foreach (var limb in AllTransformList)
                        {
                            limb.localRotation = Quaternion.Slerp(GetUpBackRotationSet[iterator], AllRotationPlaceholder[iterator], lerpRatio);
                            iterator++;

                        }

                        if (lerpRatio <= 0.0f)
                        {
                            transform.rotation = standUpRotation;
                            anim.enabled = true;
                            anim.Play("get_up_back");
                            getting_up = false;
                            AllRotationPlaceholder.Clear();
                            controls.SwitchModes(playerMovementt.CurrentMode.controller);
                            cam.GetComponent<Camera>().cullingMask = GetComponent<PlayerScript>().traditionalMode;
                            cam.transform.localPosition = Vector3.zero;
                            cam.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            mode = CurrentMode.controller;
                        }
                    }

                }
                // getUpTimer resets to 1 whenever the first body moves at 1 unit/s or faster. The
                // character therefore gets up only after that body stays slower for one continuous
                // second, and never while the GameController stage is Ending.
                if (ragdoll)
                {
                    print(getUpTimer);
                    if (RigidbodyList[0].velocity.magnitude < 1)
                    {
                        getUpTimer -= Time.deltaTime;
                    }
                    else
                    {
                        getUpTimer = 1;
                    }

                    if (getUpTimer < 0 && GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerControl>().GetCurrentStage() != "Ending")
                    {
                        TurnOffRagdoll();
                    }
                }
            }
            // Clears the getup flag once the belly get-up clip has played through (normalized time
            // above 1). This check runs in either mode.
            if (anim.enabled && anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "get_up_belly")
            {

                anim.SetBool("getup", false);
            }
        }
        
    }

    /// <summary>
    /// A culling mask of -1 enables every layer. Bodies become dynamic with zero velocity, and
    /// input chooses whether ArtificialGravity pulls on them.
    /// </summary>
    public void TurnOnRagdoll(bool input)
    {
        cam.GetComponent<Camera>().cullingMask = -1;
        rivetTimer = 2.0f;
        controls.SwitchModes(playerMovementt.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;
        foreach (Rigidbody rigidbody in RigidbodyList)
        {
            rigidbody.isKinematic = false;
            rigidbody.GetComponent<ArtificialGravity>().gravityOn = input;
            rigidbody.velocity = Vector3.zero;
        }
    }
    public void TurnOnRagdoll(Vector3 acceleration, Rigidbody collidingBody, bool input)
    {
        cam.GetComponent<Camera>().cullingMask = -1;
        rivetTimer = 2.0f;
        controls.SwitchModes(playerMovementt.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;
        foreach (Rigidbody rigidbody in RigidbodyList)
        {
            rigidbody.isKinematic = false;
            rigidbody.GetComponent<ArtificialGravity>().gravityOn = input;
            rigidbody.velocity = Vector3.zero;
        }
        // The impulse comes after the limbs stop being kinematic, since a kinematic body does not
        // respond to forces.
        collidingBody.AddForce(acceleration, ForceMode.Impulse);
    }
    /// <summary>
    /// Each rivet joint under this object is destroyed along with its connected body and that
    /// body's Gravity.attractedTo object. The connected body must carry Gravity. The final loop
    /// turns on all child ArtificialGravity even when there are no joints.
    /// </summary>
    public void DestroyAttachedRivets() {
        foreach (FixedJoint Fjoint in gameObject.GetComponentsInChildren<FixedJoint>()) {
            foreach (Rigidbody rigidbody in RigidbodyList)
            {
                
                rigidbody.GetComponent<ArtificialGravity>().gravityOn = true;
                print(rigidbody.GetComponent<ArtificialGravity>().gravity);
                rigidbody.velocity = Vector3.zero;
            }
            if (Fjoint.connectedBody)
            {
                if (Fjoint.connectedBody.GetComponent<Gravity>().attractedTo && Fjoint.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>()
                    && Fjoint.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>())
                {

                }
                Destroy(Fjoint.connectedBody.GetComponent<Gravity>().attractedTo);
                Destroy(Fjoint.connectedBody.gameObject);
            }
            Destroy(Fjoint);
        }

        foreach (ArtificialGravity artGrav in gameObject.GetComponentsInChildren<ArtificialGravity>()) {
            artGrav.gravityOn = true;
        }
    }
    /// <summary>
    /// Unlike the overloads above, this leaves the culling mask unchanged and also pushes the first
    /// limb. If collidingBody is that limb, it receives the impulse twice.
    /// </summary>
    public void TurnOnRagdollLaunch(Vector3 acceleration, Rigidbody collidingBody, bool input)
    {
        rivetTimer = 2.0f;
        controls.SwitchModes(playerMovementt.CurrentMode.ragdoll);
        mode = CurrentMode.ragdoll;
        getUpTimer = 1;
        print("ragdoll");
        ragdoll = true;
        getting_up = false;
        anim.enabled = false;
        foreach (Rigidbody rigidbody in RigidbodyList)
        {
            rigidbody.isKinematic = false;
            rigidbody.GetComponent<ArtificialGravity>().gravityOn = input;
            rigidbody.velocity = Vector3.zero;
        }
        collidingBody.AddForce(acceleration, ForceMode.Impulse);
        RigidbodyList[0].AddForce(acceleration, ForceMode.Impulse);
    }

    /// <summary>
    /// Freezes the limbs and strips the rivets, then prepares the get-up. The root is placed above
    /// the hip, a facing and phase are chosen, and the current limb pose is captured for Update to
    /// blend from.
    /// </summary>
    public void TurnOffRagdoll() {
        foreach (Rigidbody rigidbody in RigidbodyList)
        {
            rigidbody.isKinematic = true;
            rigidbody.GetComponent<ArtificialGravity>().enabled = true;
            rigidbody.velocity = Vector3.zero;
        }
        foreach (FixedJoint Fjoint in gameObject.GetComponentsInChildren<FixedJoint>()) {
            if (Fjoint.connectedBody)
            {
                if (Fjoint.connectedBody.GetComponent<Gravity>().attractedTo && Fjoint.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>()
                    && Fjoint.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>())
                {
                    // The object riveted by the joined rivet gets Unity gravity back before the
                    // rivets are destroyed.
                    Fjoint.connectedBody.GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject.GetComponent<Rigidbody>().useGravity = true;
                }
                Destroy(Fjoint.connectedBody.GetComponent<Gravity>().attractedTo);
                Destroy(Fjoint.connectedBody.gameObject);
            }
            Destroy(Fjoint);
            
        }
        ragdoll = false;
        // The hip's world position is saved before the root moves and written back afterwards.
        // Moving the root 4.3 units above the hip then does not carry the hip along when it is a
        // child of the root.
        hipOffset = AllTransformList[0].position;
        transform.position = AllTransformList[0].position + new Vector3(0, 4.3f, 0);
        AllTransformList[0].position = hipOffset;
        forwardDirection = AllTransformList[0].up;
        vectorReference = new Vector3(0, 1, 0);
        // OrthoNormalize removes the vertical part of the hip's up and normalizes the rest. Hip up
        // (0.6, 0.8, 0) becomes forward (1, 0, 0), which standUpRotation then faces.
        Vector3.OrthoNormalize(ref vectorReference, ref forwardDirection);
        standUpRotation = Quaternion.LookRotation(forwardDirection, new Vector3(0, 1, 0));
        // If the hip's right axis is within 90 degrees of world up, the back phase is chosen and
        // the facing turns +90 degrees about Y. Otherwise the belly phase is chosen and it turns
        // -90.
        if (Vector3.Angle(AllTransformList[0].right, new Vector3(0, 1, 0)) < 90.0f) {
            currentPhase = GetUpPhase.back;
            standUpRotation *= Quaternion.Euler(0, 90, 0);
            print("back");
        }
        else {
            currentPhase = GetUpPhase.belly;
            standUpRotation *= Quaternion.Euler(0, -90, 0);
            print("belly");
        }
        anim.enabled = false;
        anim.SetBool("getup", true);
        getting_up = true;

        lerpRatio = 1.0f;
        iterator = 0;
        AllRotationPlaceholder.Clear();
        // The captured rotations keep AllTransformList order, so Update can pair index i with the
        // stored get-up sets.
        foreach (var limb in AllTransformList) {
            AllRotationPlaceholder.Add(limb.localRotation);

        }
    }

    public void Pause(bool input) {
    }
    
    


}
