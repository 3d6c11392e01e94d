/*
 * Smoothly turns this object toward `headRotationX` and the `head` child toward `headRotationY` on
 * every frame. Mouse Y movement and setHeadRotationY both set the pitch target, while
 * setHeadRotationX adds to the turn target.
 */
using UnityEngine;

public class HeadRotation : MonoBehaviour
{
    private Quaternion headRotationY;
    private Quaternion headRotationX;
    public GameObject head;
    public GameObject player;
    private float headOrientation;

    private bool jumped;

    // Use this for initialization
    void Start()
    {
        jumped = false;
        headRotationX = Quaternion.Euler(0, 0, 0);
        headRotationY = Quaternion.Euler(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Each unit of Mouse Y adds 2 degrees of pitch around x to the target.
        headRotationY *= Quaternion.Euler(Input.GetAxis("Mouse Y") * 2, 0f, 0f);
        // With a factor of 10 × deltaTime, each frame at 60 fps covers about a sixth of the angle
        // that is left, so the rotation eases in.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, headRotationX, 10 * Time.deltaTime);
        head.transform.localRotation = Quaternion.Slerp(head.transform.localRotation, headRotationY, 10 * Time.deltaTime);
    }

    public void setHeadRotationY(float angle)
    {
        // Replaces the whole pitch target, including any pitch built up from the mouse.
        headRotationY = Quaternion.Euler(angle, 0, 0);
    }

    public void setHeadRotationX(Quaternion angle)
    {
        // Composes `angle` onto the current target, so repeated calls add up instead of replacing
        // it.
        headRotationX *= angle;
    }
}
