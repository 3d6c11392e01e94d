/*
 * Fires rivets from the camera and pairs them as they land: LaunchRivet raycasts and hands the hit
 * to a new Projectile_AI, whose AttachRivet reports back through ProjectileHit. The first reported
 * rivet is held in previousShot, and the second links both through Gravity.attractedTo. Then, from
 * each rivet's playerConnected and mobile flags, it ragdolls riveted characters or switches off
 * ArtificialGravity on riveted bodies. A mobile rivet whose object also carries a joint to another
 * player's rivet gets a delayed destroy, which later lands in DestroyRivetsOnRivetedObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript_AI : MonoBehaviour {

	//FOR PROJECTILE AI-ING
	public GameObject cam;
	public GameObject projectile;
	private GameObject deleting;
	private RaycastHit hit;

	private GameObject shoot;
	private bool shotOne = false;
	private GameObject previousShot;
	public GameObject player;
	private int x = 0;
	private List<Gravity> offProjectiles = new List<Gravity>();
	private GameObject currentShot;
	private bool dummyBool = false;
	private Gravity previousShotScript;
	private Gravity projectileScript;

	private RaycastHit hitInfo;
	GameObject dummyRivet;

	bool paused;
	GameObject gameController;

	public GameObject pauseMenuCanvas;

	// Use this for initialization
	void Start () {

		gameController = GameObject.FindGameObjectWithTag ("GameController");
		
	}
	


	// Update is called once per frame
	void Update () {


	}

	//FOR PROJECTILE AI-ING

	public void LaunchRivet()
	{
		// Infinite-range ray along the camera's forward; on a miss no rivet is spawned.
		if (!Physics.Raycast (cam.transform.position, cam.transform.forward, out hitInfo, Mathf.Infinity)) {
			return;
		}
		// The spawn rotation combines the camera's pitch with this object's yaw and zero roll.
		dummyRivet = Instantiate (projectile, hitInfo.point, Quaternion.Euler (cam.transform.eulerAngles.x, transform.eulerAngles.y, 0f));
		print (hitInfo.collider.gameObject);
		print (hitInfo.point);
		// AttachRivet places the rivet and, when it sticks, calls ProjectileHit on this script
		// within the same call.
		dummyRivet.GetComponent<Projectile_AI> ().AttachRivet (hitInfo.collider.gameObject, hitInfo.point, hitInfo.normal, gameObject);
	}

	//FOR PROJECTILE AI-ING

	public void ProjectileHit(GameObject projectile)
	{

		offProjectiles.Add (projectile.GetComponent<Gravity> ());

		// A rivet starts a new pair when none is pending or the pending one has been destroyed,
		// since Unity's == null is true for destroyed objects.
		if (!shotOne || previousShot == null) {
			previousShot = projectile;
			shotOne = true;
		} else {
			previousShotScript = previousShot.GetComponent<Gravity>();
			projectileScript = projectile.GetComponent<Gravity>();
			// Each rivet of the pair is pointed at the other, which Projectile_AI.DestroyThis
			// later uses to remove the partner too.
			projectile.GetComponent<Gravity> ().attractedTo = previousShot;
			previousShot.GetComponent<Gravity> ().attractedTo = projectile;

			if (projectile.GetComponent<Gravity> ().mobile == true) {
				// Scans every FixedJoint on the riveted object and its children. The first joint
				// whose connected body is a Projectile or Projectile_AI fired by a different
				// player schedules this rivet's destruction and ends the scan.
				foreach (FixedJoint joint in projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponentsInChildren<FixedJoint>()) {
					if (joint.connectedBody.gameObject.GetComponents<Projectile> ().Length > 0) {
						if (joint.connectedBody.gameObject.GetComponent<Projectile> ().player != this.gameObject) {
							projectile.GetComponent<Projectile_AI> ().TurnOnDestroy ();
							break;
						}
					} else if (joint.connectedBody.gameObject.GetComponents<Projectile_AI> ().Length > 0) {
						if (joint.connectedBody.gameObject.GetComponent<Projectile_AI> ().player != this.gameObject) {
							projectile.GetComponent<Projectile_AI> ().TurnOnDestroy ();
							break;
						}
					}
				}
			}

			if (previousShotScript.mobile == true) {
				// Same check for the earlier rivet of the pair.
				foreach (FixedJoint joint in previousShot.GetComponent<Projectile_AI> ().rivetedObject.GetComponentsInChildren<FixedJoint>()) {
					if (joint.connectedBody.gameObject.GetComponents<Projectile> ().Length > 0) {
						if (joint.connectedBody.gameObject.GetComponent<Projectile> ().player != this.gameObject) {
							previousShot.GetComponent<Projectile_AI> ().TurnOnDestroy ();
							break;
						}
					} else if (joint.connectedBody.gameObject.GetComponents<Projectile_AI> ().Length > 0) {
						if (joint.connectedBody.gameObject.GetComponent<Projectile_AI> ().player != this.gameObject) {
							previousShot.GetComponent<Projectile_AI> ().TurnOnDestroy ();
							break;
						}
					}
				}
			}
			
			// Outcome by flags, projectile first: if both are on characters, both are ragdolled.
			// If the projectile is on a character and its partner is mobile, the partner object's
			// ArtificialGravity is switched off. If the partner is fixed, only the projectile's
			// character is ragdolled.
			if (projectileScript.playerConnected == true) {
				if (previousShotScript.playerConnected == true) {
					// RagdollSwitchTest is looked up on the riveted object itself, and
					// RagdollSwitch_AI on it or any parent; both are applied if both exist.
					if (previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
					{
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll (false);
					}
					
					if (previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
					{
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll (false);
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
					}
					
					if (projectile.GetComponent<Projectile_AI>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
					{
						projectile.GetComponent<Projectile_AI>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll (false);
					}
					
					if (projectile.GetComponent<Projectile_AI>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
					{
						projectile.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll (false);
						projectile.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
					}
					
				}
				else if (previousShotScript.mobile == true)
				{
					if (previousShot.GetComponent<Projectile_AI> ().rivetedObject.GetComponents<ArtificialGravity> ().Length > 0) {
						previousShot.GetComponent<Projectile_AI> ().rivetedObject.GetComponent<ArtificialGravity> ().gravityOn = false;
					}
				}
				else
				{
					if (projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponents<RagdollSwitchTest> ().Length > 0) {
						projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponent<RagdollSwitchTest> ().TurnOnRagdoll (false);
					}
					if (projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0) {
						projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll (false);
						projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
					}
					
				}
			}
			else if (projectileScript.mobile == true)
			{
				// Mobile projectile: its own object's ArtificialGravity is switched off when the
				// partner is on a character or fixed; two mobile rivets change nothing here.
				if (previousShotScript.playerConnected == true) {
					if (projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponents<ArtificialGravity> ().Length > 0) {
						projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponent<ArtificialGravity> ().gravityOn = false;
					}
				}
				else if (previousShotScript.mobile == true)
				{
					
				}
				else
				{
					if (projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponents<ArtificialGravity> ().Length > 0) {
						projectile.GetComponent<Projectile_AI> ().rivetedObject.GetComponent<ArtificialGravity> ().gravityOn = false;
					}
				}

				
			}
			else{
				// Fixed projectile: only the partner's object is affected. It is ragdolled if it
				// is a character or loses ArtificialGravity if mobile; two fixed rivets change
				// nothing.
				if (previousShotScript.playerConnected == true) {
					if (previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponents<RagdollSwitchTest>().Length > 0)
					{
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponent<RagdollSwitchTest>().TurnOnRagdoll (false);
					}
					
					if (previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentsInParent<RagdollSwitch_AI>().Length > 0)
					{
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().TurnOnRagdoll (false);
						previousShot.GetComponent<Projectile_AI>().rivetedObject.GetComponentInParent<RagdollSwitch_AI>().ArtificialGravityMode(false);
					}
					
				}
				else if (previousShotScript.mobile == true)
				{
					if (previousShot.GetComponent<Projectile_AI> ().rivetedObject.GetComponents<ArtificialGravity> ().Length > 0) {
						previousShot.GetComponent<Projectile_AI> ().rivetedObject.GetComponent<ArtificialGravity> ().gravityOn = false;
					}
				}
			}
			
			// Clearing the flag makes the next reported rivet start a fresh pair, so rivets pair
			// as 1-2, 3-4 and so on.
			shotOne = false;
		}
		
	}
	
	/// <summary>
	/// Destroys every rivet jointed to the object or its children through that rivet's own
	/// DestroyThis, which also takes down its partner. It then re-enables the object's
	/// ArtificialGravity.
	/// </summary>
	public void DestroyRivetsOnRivetedObject(GameObject input)
	{
		foreach (FixedJoint joint in input.GetComponentsInChildren<FixedJoint>()) {
			if (joint.connectedBody.gameObject.GetComponents<Projectile> ().Length > 0) {
				joint.connectedBody.gameObject.GetComponent<Projectile> ().DestroyThis ();
			} else if (joint.connectedBody.gameObject.GetComponents<Projectile_AI> ().Length > 0) {
				joint.connectedBody.gameObject.GetComponent<Projectile_AI> ().DestroyThis ();
			}
		}
		
		if (input.GetComponents<ArtificialGravity> ().Length > 0) {
			input.GetComponent<ArtificialGravity> ().gravityOn = true;
		}
	}
	
	/// <summary>
	/// Only records the flag and logs it.
	/// </summary>
	public void Pause(bool input)
	{
paused = input;
		print ("PlayerScriptPause");
	}
	
	//FOR PROJECTILE Ai-ING
}
