using UnityEngine;

/// <summary>
/// Drags the scrapper with the mouse. A click on it shows altSpringJoint and keeps it at the
/// cursor's point on the layer-9 plane, shifted 0.5 down z, until release.
/// </summary>
public class ScrapperInteract : MonoBehaviour
{
    RaycastHit hitInfo;

    //this makes sure the cursor isnt selecting the scrapper and then trying to drag a cube at the same time
    bool clickAndDrag;

    //this is the spring joint that moves as the user moves the mouse
    public GameObject springJoint;

    float distance;

    Vector3 defaultPosition;

    //stores the mask that tells the game what layer to interact with
    //Its only done on the artificial plane layer which means the ray is hitting this artificial plane
    int layerMask = 0;

    //stores the collision points for the raycast
    Vector3 alteredPoint;

    //stores the offset between the clicked point and the scrapper
    Vector3 offset;

    public GameObject scrapper;

    //stores a copy of the spring joint that is moved to the clicked point while the mouse is held
    public GameObject altSpringJoint;

    //stores whether the user can drag objects at all
    bool interactable;

    // Use this for initialization
    void Start()
    {
        interactable = true;
        // Bit 9 only, so the masked raycasts below hit nothing but the artificial plane layer.
        layerMask = 1 << 9;
        print(layerMask);
        clickAndDrag = false;
        // Captured once; every release and TurnOffInteract put springJoint back here.
        defaultPosition = springJoint.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //the interactable boolean is used to disable user control over dragging objects around
        if (interactable)
        {

            // The unmasked ray stops at the nearest collider, so anything in front of the scrapper
            // prevents the drag.
            if (Input.GetMouseButtonDown(0))
            {
                //sends out a general raycast to see if the user clicked on the scrapper, if so it starts the drag mode
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity);

                if (hitInfo.collider != null && hitInfo.collider.gameObject.GetComponents<ScrapperGrav>().Length > 0)
                {
                    //this stores the distance between the spring joint and the camera
                    distance = (Camera.main.transform.position - springJoint.transform.position).magnitude;

                    clickAndDrag = true;

                    //this is a very simple raycast that only hits the artificial plane because of the mask
                    Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, layerMask, QueryTriggerInteraction.Collide);


                    //once you have the point of the plane the raycast is hitting store it in a vector
                    alteredPoint = hitInfo.point;

                    //shift the vector's z component so that the point lies on the playing field
                    alteredPoint.z -= 0.5f;

                    offset = alteredPoint - scrapper.transform.position;

                    //toggle the alt spring, set the position of the alt spring to the point of the raycast
                    altSpringJoint.SetActive(true);

                    altSpringJoint.transform.position = alteredPoint;

                }
            }
            // Also runs on the press frame, so the alt spring follows the cursor from the first
            // frame.
            if (clickAndDrag)
            {
                //just keep using the raycast artificial plane stuff until you're not clicking anymore
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, layerMask, QueryTriggerInteraction.Collide);
                alteredPoint = hitInfo.point;
                alteredPoint.z -= 0.5f;
                altSpringJoint.transform.position = alteredPoint;
            }
            // On the release frame the block above has already moved the alt spring once more
            // before it is hidden.
            if (Input.GetMouseButtonUp(0))
            {
                //turn the alt spring off, reset the spring to its starting spot, and dont move anymore
                altSpringJoint.SetActive(false);
                // Resets the main spring, while the alt spring is only deactivated.
                springJoint.transform.position = defaultPosition;
                clickAndDrag = false;
            }
        }
    }


    //turns off the interact mechanic
    public void TurnOffInteract()
    {
        // Same cleanup as a mouse release, then blocks all further input. Nothing here sets
        // interactable back to true.
        altSpringJoint.SetActive(false);
        springJoint.transform.position = defaultPosition;
        clickAndDrag = false;
        interactable = false;
    }
}
