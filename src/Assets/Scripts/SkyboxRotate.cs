using UnityEngine;

public class SkyboxRotate : MonoBehaviour
{
    Vector3 axis;
    public float period;

    // Use this for initialization
    void Start()
    {
        axis = new Vector3(Random.value, Random.value, Random.value).normalized;
    }

    // Update is called once per frame
    void Update()
    {
        // One full turn every period seconds, e.g. period 60 gives 6 degrees per second. period
        // must be nonzero.
        transform.RotateAround(transform.position, axis, (360.0f * Time.deltaTime) / period);
    }
}
