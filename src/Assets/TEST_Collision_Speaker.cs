using UnityEngine;

public class TEST_Collision_Speaker : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Logs both objects on every new contact, for checking collisions by hand.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        print(gameObject + " collided with " + collision.gameObject);
    }
}
