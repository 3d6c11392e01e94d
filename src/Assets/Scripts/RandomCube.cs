/*
 * Moves the object once at Start to a random spot: X across about ±78 and pushed 17 further from
 * zero, Y and Z in 0–78 and raised by 17.
 */
using UnityEngine;

public class RandomCube : MonoBehaviour
{
    private float randomX;
    private float randomY;
    private float randomZ;

    // Use this for initialization
    void Start()
    {
        randomX = Random.value;
        randomX -= 0.5f;
        randomX *= 156f;
        // x/|x| is the sign, so 17 is added away from zero, e.g. value 0.25 → −0.25 → −39 → −56.
        randomX += 17f * randomX / Mathf.Abs(randomX);
        randomY = Random.value;
        randomY *= 78f;
        randomY += 17f * randomY / Mathf.Abs(randomY);
        randomZ = Random.value;
        randomZ *= 78f;
        randomZ += 17f * randomZ / Mathf.Abs(randomZ);
        transform.position = new Vector3(randomX, randomY, randomZ);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
