/*
 * Steps this object and a model's Animator through a sequence on right-arrow presses. The first
 * press sets the Animator's start bool, and each later press increments state and passes it to the
 * Animator. States 9 and 10 reparent the object to the planet and then the sun. Each frame a
 * switch on state eases the pose toward positionTargets and rotationTargets, turns the three
 * hinges and brightens the sun light.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEST_solar_reveal_choreography : MonoBehaviour
{
    public GameObject model;
    Animator anim;
    int state;

    public GameObject targetPlanet;

    public GameObject sun;
    Light sunLight;

    /// <summary>
    /// Entries 0–4 of positionTargets and rotationTargets are read, and hinges needs three entries.
    /// </summary>
    public List<Vector3> positionTargets, rotationTargets;

    public List<GameObject> hinges;
    public List<Vector3> hingeRotationTargets;
    int iterator;

    float timer;

    public List<GameObject> hideObjects;

    bool started;


    // Use this for initialization
    void Start()
    {
        started = false;
        sunLight = sun.GetComponent<Light>();
        anim = model.GetComponent<Animator>();
        transform.rotation = Quaternion.Euler(rotationTargets[0]);
        // State starts at 8, so the first increment after start gives 9.
        state = 8;

        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            // The first press only sets started; state is not incremented on that press.
            if(!started)
            {
                started = true;
                anim.SetBool("start", started);
            }
            else
            {
                state++;
                anim.SetInteger("state", state);
            }
            // These checks run on the same press as the increment; at 9 the object is parented to
            // the planet and snapped to index 3.
            if (state == 9)
            {
                transform.parent = targetPlanet.transform;
                transform.localPosition = positionTargets[3];
                transform.localRotation = Quaternion.Euler(rotationTargets[3]);
            }
            // At 10 the object follows the sun and every object in hideObjects is deactivated.
            if (state == 10)
            {
                transform.parent = sun.transform;

                foreach (GameObject i in hideObjects)
                {
                    i.SetActive(false);
                }
            }
        }

        switch (state)
        {
            case 0:
                // Lerping by deltaTime/3 each frame covers a fixed fraction of the remaining
                // distance, so the motion eases out; at 60 fps that is about 0.56% per frame.
                transform.position = Vector3.Lerp(transform.position, positionTargets[0], Time.deltaTime / 3.0f);
                break;
            case 3:
                transform.position = Vector3.Lerp(transform.position, positionTargets[1], Time.deltaTime);
                transform.rotation = Quaternion.Euler(Vector3.Lerp(transform.rotation.eulerAngles, rotationTargets[1], Time.deltaTime));
                break;
            case 6:
                transform.position = Vector3.Lerp(transform.position, positionTargets[2], 10.0f * Time.deltaTime);
                transform.rotation = Quaternion.Euler(Vector3.Lerp(transform.rotation.eulerAngles, rotationTargets[2], Time.deltaTime));
                // Hinge 0 turns about its local X at −18°/s (−90° over 5 s) while its world X
                // angle is exactly 0 or above 270.
                if (hinges[0].transform.rotation.eulerAngles.x > 270 ||
                    hinges[0].transform.rotation.eulerAngles.x == 0)
                {
                    hinges[0].transform.rotation = hinges[0].transform.rotation *
                        Quaternion.Euler(-90.0f * Time.deltaTime / 5.0f, 0.0f, 0.0f);
                }
                if (hinges[1].transform.rotation.eulerAngles.z > 270 ||
                    hinges[1].transform.rotation.eulerAngles.z == 0)
                {
                    hinges[1].transform.rotation = hinges[1].transform.rotation *
                        Quaternion.Euler(0.0f, 0.0f, -90.0f * Time.deltaTime / 5.0f);
                }
                // Hinge 2 turns +18°/s while its world X angle is at or below 90.
                if (hinges[2].transform.rotation.eulerAngles.x <= 90)
                {
                    print(hinges[2].transform.rotation.eulerAngles.x);
                    hinges[2].transform.rotation = hinges[2].transform.rotation *
                        Quaternion.Euler(90.0f * Time.deltaTime / 5.0f, 0.0f, 0.0f);
                }
                // The light gains 0.2 per second up to 2, so going from 0 to 2 takes 10 s.
                if (sunLight.intensity < 2.0f)
                {
                    sunLight.intensity += Time.deltaTime / 5.0f;
                }
                else
                {
                    sunLight.intensity = 2.0f;
                }
                break;
            // Continues the light and hinge motion of state 6 without moving this object.
            case 7:
                if (sunLight.intensity < 2.0f)
                {
                    sunLight.intensity += Time.deltaTime / 5.0f;
                }
                else
                {
                    sunLight.intensity = 2.0f;
                }
                if (hinges[0].transform.rotation.eulerAngles.x > 270 ||
                    hinges[0].transform.rotation.eulerAngles.x == 0)
                {
                    hinges[0].transform.rotation = hinges[0].transform.rotation *
                        Quaternion.Euler(-90.0f * Time.deltaTime / 5.0f, 0.0f, 0.0f);
                }
                if (hinges[1].transform.rotation.eulerAngles.z > 270 ||
                    hinges[1].transform.rotation.eulerAngles.z == 0)
                {
                    hinges[1].transform.rotation = hinges[1].transform.rotation *
                        Quaternion.Euler(0.0f, 0.0f, -90.0f * Time.deltaTime / 5.0f);
                }
                if (hinges[2].transform.rotation.eulerAngles.x <= 90)
                {
                    print(hinges[2].transform.rotation.eulerAngles.x);
                    hinges[2].transform.rotation = hinges[2].transform.rotation *
                        Quaternion.Euler(90.0f * Time.deltaTime / 5.0f, 0.0f, 0.0f);
                }
                break;
            case 10:
                // Eases the local pose, now relative to the sun, toward index 4.
                transform.localPosition = Vector3.Lerp(transform.localPosition, positionTargets[4], Time.deltaTime / 3.0f);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(rotationTargets[4]), Time.deltaTime / 3.0f);
                break;
            default:
                break;
        }
    }
}
