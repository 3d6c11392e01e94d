/*
 * Rivet projectile that sticks where it is placed and reports to its owning player's
 * PlayerScript_AI. AttachRivet, or InteractableTriggerHit from a raycast hit, sets it at the hit
 * point. On a rigidbody target it joins by a FixedJoint and is flagged mobile; on a static target
 * it is frozen as kinematic. TurnOnDestroy starts a 3-second countdown that Update hands to the
 * player's DestroyRivetsOnRivetedObject. DestroyThis tears down this rivet, its paired partner and
 * their joints.
 */
using UnityEngine;

public class Projectile_AI : MonoBehaviour {

	public GameObject player;
	Rigidbody rb;
	bool connected = false;
	GameObject parent;
	GameObject oldParent;
	public GameObject rivetedObject;
	private RaycastHit hitInfo;
	private GameObject dummyObject;
	public bool playerConnected = false;
	private bool destroy = false;
	private float destroyTimer;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down by frame time; at zero or below it asks the player to clear every rivet on
		// the riveted object, this one included.
		if (destroy == true) {
						destroyTimer -= Time.deltaTime;
						if (destroyTimer <= 0) {
								player.GetComponent<PlayerScript_AI> ().DestroyRivetsOnRivetedObject (rivetedObject);
						}
				}
		
	}
	
	public void DestroyThis()
	{
		// When paired, the partner's joints on its riveted object are removed with
		// DestroyImmediate so the count below already excludes them. Ordinary Destroy would only
		// take effect after the frame.
		if (GetComponent<Gravity> ().attractedTo != null) {
			dummyObject = GetComponent<Gravity> ().attractedTo.GetComponent<Projectile_AI> ().rivetedObject;
			foreach (FixedJoint joint in dummyObject.GetComponentsInChildren<FixedJoint>()) {
				if (joint.connectedBody.gameObject == GetComponent<Gravity> ().attractedTo) {
					DestroyImmediate (joint);					
				}
			}
			// Gravity is restored only if no FixedJoint remains on the object itself; joints on
			// its children are not counted.
			if (dummyObject.GetComponents<ArtificialGravity> ().Length > 0 && dummyObject.GetComponents<FixedJoint> ().Length == 0) {
				dummyObject.GetComponent<ArtificialGravity> ().gravityOn = true;
			}
			Destroy (GetComponent<Gravity> ().attractedTo);
		}
		
		// Then this rivet's own joints are removed, deferred, before the rivet object itself.
		foreach (FixedJoint joint in rivetedObject.GetComponentsInChildren<FixedJoint>()) {
			if (joint.connectedBody.gameObject == gameObject) {
				Destroy (joint);					
			}
		}
		
		Destroy (this.gameObject);
	}
	
	public void TurnOnDestroy()
	{
		destroy = true;
		destroyTimer = 3.0f;
	}
	
	void InteractableTriggerHit(RaycastHit hitInfo)
	{
		if (connected == false)
		{
			dummyObject = hitInfo.collider.gameObject;
			rb.velocity = new Vector3(0, 0, 0);
			if (hitInfo.collider.gameObject != player)
			{
				// Unlike AttachRivet, this path refuses bodies that carry a Projectile component
				// and also marks the target through FlagCube.
				if (dummyObject.GetComponents<Rigidbody>().Length > 0 && dummyObject.GetComponents<Projectile>().Length == 0)
				{
					gameObject.transform.position = hitInfo.point;
					gameObject.transform.rotation = Quaternion.LookRotation(hitInfo.normal);
					// LookRotation makes forward equal the surface normal, so moving -0.02 along
					// forward sinks the rivet 0.02 units into the surface.
					gameObject.transform.Translate((-0.02f)*gameObject.transform.forward, Space.World);
					
					dummyObject.AddComponent<FixedJoint>();
					
					// The last FixedJoint returned is taken as the one just added and bound to
					// this rivet's rigidbody.
					dummyObject.GetComponents<FixedJoint>()[dummyObject.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
					
					gameObject.GetComponent<Gravity>().mobile = true;
					gameObject.GetComponent<Gravity>().on = true;
					gameObject.GetComponent<BoxCollider>().isTrigger = true;
					connected = true;
					
					rivetedObject = dummyObject;
					
					player.GetComponent<PlayerScript_AI> ().ProjectileHit (gameObject);
					
					dummyObject.GetComponent<FlagCube> ().RivetFlag ();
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
					gameObject.transform.Translate((-0.02f)*gameObject.transform.forward, Space.World);
					
					rivetedObject = dummyObject;
					
					player.GetComponent<PlayerScript_AI> ().ProjectileHit (gameObject);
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
	
	public void AttachRivet(GameObject target, Vector3 point, Vector3 normal, GameObject playerInput)
	{
		
		player = playerInput;
		
		rb = GetComponent<Rigidbody> ();
		// Faces a point 2 units ahead of the main camera; this is overwritten below when the rivet
		// sticks.
		transform.LookAt (new Ray (Camera.main.transform.position, Camera.main.transform.forward).GetPoint (2));
		rb.useGravity = false;
		if (target.GetComponents<BlueFade> ().Length > 0) {
			target.GetComponent<BlueFade> ().BlueShift();
		}
		
		if (connected == false)
		{
			rb.velocity = new Vector3(0, 0, 0);
			// Hitting the owning player destroys the rivet without reporting.
			if (target != player)
			{
				if (target.GetComponents<Rigidbody>().Length > 0)
				{
					gameObject.transform.position = point;

					gameObject.transform.rotation = Quaternion.LookRotation(normal);
					gameObject.transform.Translate((-0.02f)*gameObject.transform.forward, Space.World);
					
					target.AddComponent<FixedJoint>();
					
					target.GetComponents<FixedJoint>()[target.GetComponents<FixedJoint>().Length - 1].connectedBody = rb;
					
					gameObject.GetComponent<Gravity>().mobile = true;
					
					gameObject.GetComponent<Gravity>().on = true;
					gameObject.GetComponent<BoxCollider>().isTrigger = true;
					connected = true;
					
					rivetedObject = target;
					
					// On a Player-tagged target the Gravity flag drives PlayerScript_AI's ragdoll
					// branch. rivetedObject is raised to the RagdollSwitchTest owner found on the
					// target or a parent.
					if (target.tag == "Player")
					{
						GetComponent<Gravity>().playerConnected = true;
						print (GetComponent<Gravity>().playerConnected);
						if (target.GetComponentInParent<RagdollSwitchTest>() != null)
						{
							rivetedObject = target.GetComponentInParent<RagdollSwitchTest>().gameObject;
						}
					}
					
					player.GetComponent<PlayerScript_AI> ().ProjectileHit (gameObject);
				}
				
				else if (target.GetComponents<Rigidbody>().Length == 0)
				{
					
					// A static target has no body to joint to, so the rivet is held in place as
					// kinematic and marked not mobile.
					rb.isKinematic = true;
					rb.velocity = new Vector3(0, 0, 0);


					
					gameObject.GetComponent<Gravity>().mobile = false;
					gameObject.GetComponent<Gravity>().on = true;
					connected = true;
					
					gameObject.transform.position = point;
					
					gameObject.transform.rotation = Quaternion.LookRotation(normal);
					gameObject.transform.Translate((-0.02f)*gameObject.transform.forward, Space.World);
					
					rivetedObject = target;
					
					player.GetComponent<PlayerScript_AI> ().ProjectileHit (gameObject);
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
}
