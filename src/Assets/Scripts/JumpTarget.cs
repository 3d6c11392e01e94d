/*
 * Moves this marker each frame to where a ray from the player along its camera's forward hits. The
 * marker lies on the surface, faces along the view and scales with distance. It turns white on
 * objects with a Wall component, and red otherwise or on a miss.
 */
using UnityEngine;

public class JumpTarget : MonoBehaviour {
	RaycastHit jumpTarget;
	Material mat;
	LayerMask notJump;
	public GameObject player;
	Ray adjuster;
	public GameObject point;
	Quaternion lookRotation;
	Vector3 lookDirection;
	Camera cam;
	RaycastHit playerPositionHit;
	public GameObject point2;
	Vector3 projection;
	// Use this for initialization
	void Start () {
		point2 = new GameObject ();
		point2.name = "secondPoint";
		mat = GetComponent<Renderer> ().material;
		// Selects layers 10 and 11: 3 is binary 11, shifted left by 10, then inverted so the
		// raycast ignores both layers.
		notJump = 2;
		notJump = notJump + 1;
		notJump = notJump << 10;
		notJump = ~notJump;
		if(GetComponentInParent<playerMovementt>() != null){
			player = GetComponentInParent<playerMovementt> ().gameObject;
		}
		else{
			player = GetComponentInParent<AIMovement> ().gameObject;
		}
		cam = player.GetComponentInChildren<Camera> ();

	}
	
	// Update is called once per frame
	void Update () {
		if (Physics.Raycast (player.transform.position, cam.transform.forward, out jumpTarget, Mathf.Infinity, notJump)) {
			transform.position = jumpTarget.point;
			transform.up = jumpTarget.normal;
			// A hit 20 units away gives a flat marker 4 by 4 across.
			transform.localScale = new Vector3 (jumpTarget.distance / 5, 0.01f, jumpTarget.distance / 5);
			adjuster = new Ray (cam.transform.position, cam.transform.forward);
			// A point 5 units past the hit, projected onto the surface plane, gives the facing
			// direction; a zero result keeps the previous rotation.
			point.transform.position = (adjuster.GetPoint (jumpTarget.distance + 5));
			projection = Vector3.ProjectOnPlane (point.transform.position-transform.position,transform.up);
			point2.transform.position = transform.position + projection.normalized;
				lookDirection = (point2.transform.position - transform.position).normalized;
				if (lookDirection != Vector3.zero) {
					transform.rotation = Quaternion.LookRotation (lookDirection, transform.up);
				}
				if (jumpTarget.collider.gameObject.GetComponents<Wall> ().Length == 0) {
					mat.color = new Color (1, 0, 0);
				}
				else{
					mat.color = new Color (1, 1, 1);
				}
		}
		else{
			mat.color = new Color (1, 0, 0);
		}




		
	}

	public void MakePoint(){
		point = new GameObject ();
	}
}
