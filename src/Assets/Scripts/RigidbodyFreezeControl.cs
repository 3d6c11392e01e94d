/*
 * Freezes or frees position and rotation of every Rigidbody on this object and its children, once
 * at Start from freeze and again on each SetRigidbodyConstraints call.
 */
using UnityEngine;

public class RigidbodyFreezeControl : MonoBehaviour
{
    public bool freeze;

    // Use this for initialization
    void Start()
    {
        if (freeze)
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                // Freezing replaces any existing constraint flags, and unfreezing clears all of
                // them.
                i.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            }
        }
        else
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.constraints = RigidbodyConstraints.None;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Does the same as Start but from the argument; it leaves freeze unchanged and only touches
    /// bodies present at the time of the call.
    /// </summary>
    public void SetRigidbodyConstraints(bool input)
    {
        if (input)
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            }
        }
        else
        {
            foreach (Rigidbody i in GetComponentsInChildren<Rigidbody>())
            {
                i.constraints = RigidbodyConstraints.None;
            }
        }
    }
}
