/*
 * Steers the object toward targetPoint each frame. While more than 3 units away it turns to face
 * the target and probes forward with a grid of short raycasts. If any probe meets a collider not
 * tagged "Field", it turns in 10-degree steps until the probes are clear, then moves forward with
 * root motion off. Within 3 units it zeroes the "MovementY" float that drives the walk animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinding : MonoBehaviour
{

    public GameObject collisionTestExemplar;
    GameObject collisionTester;
    BoxCollider testCollider;
    BoxCollider baseCollider;
    Vector3 startPoint;
    Vector3 endPoint;
    RaycastHit hitInfo;
    List<GameObject> cubeList;
    bool blocked;
    /// <summary>
    /// World position steered toward; arrival means being within 3 units of it.
    /// </summary>
    public Vector3 targetPoint;
    Vector3 focusPoint;
    Animator anim;
    bool blockLoop;

    void Start()
    {
        anim = GetComponent<Animator>();
        baseCollider = GetComponent<BoxCollider>();
        GetComponent<Animator>().SetFloat("MovementY", 1);
    }

    void Update()
    {
        print((targetPoint - transform.position).magnitude);
        if ((targetPoint - transform.position).magnitude > 3)
        {
            startPoint = transform.position + (transform.right * 1.25f);
            endPoint = transform.position + (transform.up * 8.75f) - (transform.right * 1.25f);
            transform.rotation = Quaternion.LookRotation(targetPoint - transform.position);
            for (int i = 0; i < 5; i++)
            {
                for(int k = 0; k < 3; k++)
                {
                    // Probe grid: k shifts the ray start by +0.625, 0 and -0.625 along the right
                    // axis, and i raises it by 0.875 per step (0 to 3.5). That gives 15 rays, each
                    // 2 units long, cast along the facing direction.
                    Physics.Raycast(transform.position + transform.right * 0.625f - k * transform.right * 0.625f + i * transform.up * 4.375f / 5, transform.forward, out hitInfo, 2f);
                    if (hitInfo.collider != null)
                    {
                        if (hitInfo.collider.gameObject.tag != "Field")
                        {
                            print(hitInfo.collider.gameObject);
                            print("stop");
                            blocked = true;
                            anim.applyRootMotion = false;
                        }
                    }
                }
            } 
            if (blocked)
            {
                // 36 turns of 10 degrees cover a full circle. blockLoop starts true on each turn
                // and any non-Field hit clears it, so blocked ends only on a heading where all 15
                // rays are clear. If no heading is clear, blocked stays true into the next frame.
                for (int turns = 0; blocked && turns < 36; turns++)
                {
                    blockLoop = true;
                    transform.Rotate(0, 10, 0);
                    for (int i = 0; i < 5; i++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            Physics.Raycast(transform.position + transform.right * 0.625f - k * transform.right * 0.625f + i * transform.up * 4.375f / 5, transform.forward, out hitInfo, 2f);
                            if (hitInfo.collider != null)
                            { 
                                if (hitInfo.collider.gameObject.tag != "Field")
                                {
                                    print(hitInfo.collider.gameObject);
                                    GetComponent<Animator>().SetFloat("MovementY", 1);
                                    print("continue");
                                    blockLoop = false;
                                }
                            }
                        }   
                    }
                    if(blockLoop)
                    {
                        blocked = false;
                    }
                }
                transform.Translate(6 * transform.forward * 0.824f * Time.deltaTime, Space.World);
                anim.applyRootMotion = true;
            }
        }
        else
        {
            anim.applyRootMotion = true;
            anim.SetFloat("MovementY", 0);
            print("done");
        }
    }

    public void StopWalking()
    {
        GetComponent<Animator>().SetFloat("MovementY", 0);
    }
}
