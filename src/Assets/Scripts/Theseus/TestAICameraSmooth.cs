using UnityEngine;

public class TestAICameraSmooth : MonoBehaviour {

    public Quaternion targetRotation;
    bool local = false;

	// Use this for initialization
	void Start () {
        // Rotation starts in local space. UpdateTargetRotation switches it to world space.
        local = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void LateUpdate()
    {
        //Every frame lerp to target lerp
        if (local)
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime * 10f);
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 10f);
        }
    }

    public void UpdateTargetRotation(Quaternion input)
    {
        //Change target and swith bool to global
        targetRotation = input;
        local = false;
    }
    /// <summary>
    /// The current space is kept, so input is read as local or world depending on the mode.
    /// </summary>
    public void RealignCamera(Quaternion input)
    {
        //update rotation to the input rotation
        targetRotation = input;
    }
    public void SwitchMode()
    {
        local = !local;
        if (local)
        {
            // The current rotation in the new space becomes the target, so switching modes causes
            // no jump.
            targetRotation = transform.localRotation;
        }
        else
        {
            targetRotation = transform.rotation;
        }
    }
}
