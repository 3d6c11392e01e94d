using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it only adds the component.
/// </summary>
public class TEST_face_sun : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
