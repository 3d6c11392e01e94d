/*
 * Draws a red beam along this object's forward axis to the first raycast hit, using a
 * collider-less cube stretched over that distance.
 */
using UnityEngine;

public class TEST_SCRIPT_laser : MonoBehaviour
{
    GameObject laser;
    RaycastHit hitInfo;

    // Use this for initialization
    void Start()
    {
        laser = GameObject.CreatePrimitive(PrimitiveType.Cube);
        DontDestroyOnLoad(laser);
        Destroy(laser.GetComponent<BoxCollider>());
        laser.GetComponent<MeshRenderer>().material.color = new Color(1.0f, 0.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // The beam is hidden when nothing is hit.
        laser.SetActive(Physics.Raycast(transform.position, transform.forward, out hitInfo));
        // The centre sits half the hit distance ahead and the Z scale equals the distance, e.g. a
        // hit at 8 gives a centre 4 ahead and a length of 8.
        laser.transform.position = transform.position + transform.forward * hitInfo.distance / 2.0f;
        laser.transform.rotation = transform.rotation;
        laser.transform.localScale = new Vector3(0.1f, 0.1f, hitInfo.distance);

    }
}
