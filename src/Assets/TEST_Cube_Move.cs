using UnityEngine;

public class TEST_Cube_Move : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // right and forward are already world vectors, hence Space.World.
        gameObject.transform.Translate((transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) * Time.deltaTime, Space.World);
    }
}
