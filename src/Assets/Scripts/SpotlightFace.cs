using UnityEngine;

public class SpotlightFace : MonoBehaviour
{
    public GameObject target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Aims forward at the target each frame; the target must not sit at this exact position.
        transform.rotation = Quaternion.LookRotation(target.transform.position - transform.position);
    }
}
