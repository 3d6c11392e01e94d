using UnityEngine;


public class CopyRotation : MonoBehaviour
{
    public GameObject target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Runs in LateUpdate so it copies the target's rotation after this frame's movement.
        transform.rotation = target.transform.rotation;
        transform.rotation *= Quaternion.Euler(0, 180, 0);
    }
}
