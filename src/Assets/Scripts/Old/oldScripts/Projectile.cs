/*
 * Rivet projectile that fixes itself to what it hits. AttachRivet, called from outside, is the
 * main path. It sets player and rb and places the rivet at the hit point. Depending on the target,
 * it joins the rivet to the target's Rigidbody with a FixedJoint, holds it kinematic on a static
 * target, or destroys it. While unconnected, Update raycasts ahead and sends hits through
 * InteractableTriggerHit, which attaches the same way and reports through
 * PlayerScript.ProjectileHit. TurnOnDestroy starts a 3-second countdown that hands removal to
 * PlayerScript. DestroyThis removes the joints tying this rivet and its Gravity partner to their
 * objects.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameObject player;
    Rigidbody rb;
    bool connected = false;
    GameObject parent;
    GameObject oldParent;
    public GameObject rivetedObject;
    RaycastHit hitInfo;
    GameObject dummyObject;
    public bool playerConnected = false;
    bool destroy = false;
    float destroyTimer = 0;
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        // rb is assigned only in AttachRivet, so that call must come before this raycast runs. The
        // ray looks ahead along the velocity for the distance covered in one second, on layer 11
        // only, and includes triggers. On a miss, hitInfo holds no collider.
        if (!connected)
        {
            Physics.Raycast(transform.position, rb.velocity.normalized, out hitInfo, rb.velocity.magnitude, 1 << 11, QueryTriggerInteraction.Collide);
            if (hitInfo.collider != null) {
                print(hitInfo.collider.gameObject);
                InteractableTriggerHit(hitInfo);
            }
        }
        else {
            // After TurnOnDestroy sets the 3-second countdown, reaching zero hands rivetedObject
            // to PlayerScript so its rivets are removed.
            if (destroy) {
                destroyTimer = destroyTimer - Time.deltaTime;
                if (destroyTimer <= 0) {
                    player.GetComponent<PlayerScript>().DestroyRivetsOnRivetedObject(rivetedObject);
                }
                

            }

        }

        
    }

    /// <summary>
    /// Removes this rivet and its Gravity partner, whose Projectile must name a rivetedObject. The
    /// partner's joints use DestroyImmediate because Destroy waits until the end of the frame, and
    /// the joint count just after would still include them. That object gets its ArtificialGravity
    /// back only when no joints remain.
    /// </summary>
    public void DestroyThis() {
        if (GetComponent<Gravity>().attractedTo != null)
        {
            dummyObject = GetComponent<Gravity>().attractedTo.GetComponent<Projectile>().rivetedObject;
            foreach (FixedJoint joint in dummyObject.GetComponents<FixedJoint>())
            {
                if (joint.connectedBody.gameObject == GetComponent<Gravity>().attractedTo)
                {
                    DestroyImmediate(joint);
                }
            }
            if (dummyObject.GetComponents<ArtificialGravity>().Length > 0 && dummyObject.GetComponents<FixedJoint>().Length == 0)
            {
                dummyObject.GetComponent<ArtificialGravity>().gravityOn = true;
            }
            Destroy(GetComponent<Gravity>().attractedTo);
        }
        // Joints on this rivet's own object that point at this rivet go before the rivet itself.
        foreach (FixedJoint joint in rivetedObject.GetComponents<FixedJoint>()) {
            if (joint.connectedBody.gameObject == gameObject)
            {
                Destroy(joint);
            }
        }
        Destroy(gameObject);
    }

    public void TurnOnDestroy() {
        destroy = true;
        destroyTimer = 3.0f;
    }

    private void InteractableTriggerHit(RaycastHit hitInfo) {

        if (connected == false)
        {


            dummyObject = hitInfo.collider.gameObject;
            rb.velocity = new Vector3(0, 0, 0);
            if (hitInfo.collider.gameObject != player)
            {
                // A Rigidbody that is not another projectile gets a FixedJoint to this rivet, so
                // the rivet moves with it. A target without a Rigidbody holds the rivet in place.
                // A projectile or the player destroys this rivet.
                if (dummyObject.GetComponents<Rigidbody>().Length > 0 && dummyObject.GetComponents<Projectile>().Length == 0)
                {
                    // The rivet sits at the hit point facing along the surface normal, then moves
                    // 0.02 units back along that facing. A hit at (0,0,0) with normal (0,1,0) ends
                    // at (0,-0.02,0).
                    gameObject.transform.position = hitInfo.point;
                    gameObject.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
                    gameObject.transform.Translate(-0.02f * gameObject.transform.forward, Space.World);
                    dummyObject.AddComponent<FixedJoint>();
                    // The joint just added is the last one GetComponents returns, so this index
                    // picks it.
                    dummyObject.GetComponents<FixedJoint>()[dummyObject.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    // As a trigger, the rivet no longer collides with the body it rides on.
                    // Objects hit this way must carry FlagCube.
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;
                    rivetedObject = dummyObject;
                    player.GetComponent<PlayerScript>().ProjectileHit(gameObject);
                    dummyObject.GetComponent<FlagCube>().RivetFlag();
                }
                else if (dummyObject.GetComponents<Rigidbody>().Length == 0)
                {
                    rb.isKinematic = true;
                    rb.velocity = new Vector3(0, 0, 0);
                    rb.useGravity = false;
                    gameObject.GetComponent<Gravity>().mobile = false;
                    gameObject.GetComponent<Gravity>().on = true;
                    connected = true;
                    gameObject.transform.position = hitInfo.point;
                    gameObject.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
                    gameObject.transform.Translate(-0.02f * gameObject.transform.forward, Space.World);
                    rivetedObject = dummyObject;
                    player.GetComponent<PlayerScript>().ProjectileHit(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }


    }

    /// <summary>
    /// Entry point for attaching. It records the player and rb, turns off Unity gravity on rb and
    /// shifts a BlueFade target. A target with a Rigidbody is jointed. A Paneling target without
    /// one becomes a frozen rigidbody and is jointed. Any other static target holds a kinematic
    /// rivet, and the player itself destroys the rivet.
    /// </summary>
    public void AttachRivet(GameObject target, Vector3 point, Vector3 normal, GameObject playerInput) {
        if (rivetedObject != null)
        {
            print(rivetedObject);
        }
        else {
            print("Not riveted");
        }
        destroy = false;
        player = playerInput;
        rb = GetComponent<Rigidbody>();
        // Aims 2 units ahead of the main camera. The attach branches below replace this rotation
        // with the surface normal.
        transform.LookAt(new Ray(Camera.main.transform.position, Camera.main.transform.forward).GetPoint(2.0f));
        rb.useGravity = false;
        if (target.GetComponents<BlueFade>().Length > 0) {
            target.GetComponent<BlueFade>().BlueShift();
        }
        if (connected == false)
        {


            rb.velocity = new Vector3(0, 0, 0);
            if (target != player)
            {
                if (target.GetComponents<Rigidbody>().Length > 0)
                {
                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate(-0.02f * gameObject.transform.forward, Space.World);
                    target.AddComponent<FixedJoint>();
                    target.GetComponents<FixedJoint>()[target.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;
                    rivetedObject = target;

                    
                    // A Player-tagged target that is not playerInput still gets the joint and
                    // marks the rivet's Gravity as playerConnected. A WreckingBall target records
                    // the rivet instead.
                    if (target.tag == "Player") {
                        GetComponent<Gravity>().playerConnected = true;
                        print("Player Connected: " + GetComponent<Gravity>().playerConnected);
                    }
                    else if (target.GetComponents<WreckingBall>().Length > 0) {
                        target.GetComponent<WreckingBall>().WreckingBallRivetTrackAdd(gameObject);
                    }
                    player.GetComponent<PlayerScript>().ProjectileHit(gameObject);

                }
                else if (target.tag == "Paneling") {
                    rb.velocity = new Vector3(0, 0, 0);
                    gameObject.GetComponent<Gravity>().mobile = true;
                    gameObject.GetComponent<Gravity>().on = true;
                    gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    connected = true;

                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate(-0.02f * gameObject.transform.forward, Space.World);
                    rivetedObject = target;
                    // The first rivet on a panel gives it a Rigidbody frozen on all axes, with
                    // continuous collision and no Unity gravity. It also adds fade, Slam and
                    // ArtificialGravity components, registers the panel with Control and joins it
                    // to this rivet.
                    if (rivetedObject.GetComponents<Rigidbody>().Length == 0) {
                        rivetedObject.AddComponent<Rigidbody>();
                        rivetedObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
                        rivetedObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        rivetedObject.GetComponent<Rigidbody>().useGravity = false;
                        rivetedObject.AddComponent<PanelingBlueFade>();
                        rivetedObject.GetComponent<PanelingBlueFade>().SetColor();
                        rivetedObject.AddComponent<Slam>();
                        rivetedObject.AddComponent<ArtificialGravity>();
                        GameObject.FindGameObjectWithTag("GameController").GetComponent<Control>().AddActivatedPanels(rivetedObject);
                        target.AddComponent<FixedJoint>();
                        target.GetComponents<FixedJoint>()[target.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;


                    }
                    rivetedObject.GetComponent<PanelingBlueFade>().BlueShift();
                    player.GetComponent<PlayerScript>().ProjectileHit(gameObject);
                    if (rivetedObject != null)
                    {
                        print(rivetedObject);
                    }
                    else
                    {
                        print("Not riveted");
                    }
                }
                else if (target.GetComponents<Rigidbody>().Length == 0)
                {
                    // With no Rigidbody to follow, the rivet becomes kinematic and its Gravity is
                    // marked not mobile.
                    rb.isKinematic = true;
                    rb.velocity = new Vector3(0, 0, 0);
                    gameObject.GetComponent<Gravity>().mobile = false;
                    gameObject.GetComponent<Gravity>().on = true;
                    connected = true;
                    gameObject.transform.position = point;
                    gameObject.transform.rotation = Quaternion.LookRotation(normal);
                    gameObject.transform.Translate(-0.02f * gameObject.transform.forward, Space.World);
                    rivetedObject = target;
                    player.GetComponent<PlayerScript>().ProjectileHit(gameObject);
                    if (rivetedObject != null)
                    {
                        print(rivetedObject);
                    }
                    else
                    {
                        print("Not riveted");
                    }
                }
                else
                {
                    Destroy(gameObject);
                }
                if (rivetedObject != null)
                {
                    print(rivetedObject);
                }
                else
                {
                    print("Not riveted");
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

}
