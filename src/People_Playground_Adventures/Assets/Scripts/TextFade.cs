/*
 * Eases a text toward a target position and fades it out. The timer runs at half speed, so the
 * text stays opaque for 2 seconds, its alpha falls from 1 to 0 over the next 2, and the object is
 * destroyed at 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFade : MonoBehaviour {

    float timer;
    Text textScript;
    /// <summary>
    /// Zero until SetTargetPosition is called, so until then the text drifts toward the world
    /// origin.
    /// </summary>
    Vector3 targetPosition;
	// Use this for initialization
	void Start () {
        textScript = GetComponent<Text>();
	}
    public void SetTargetPosition(Vector3 input)
    {
        targetPosition = input;
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime / 2f;
        transform.position = Vector3.Lerp(transform.position, targetPosition, 10f*Time.deltaTime);
        if(timer >= 1f)
        {
            textScript.color = new Color(textScript.color.r, textScript.color.g, textScript.color.b, 2f - timer);
            if(timer >= 2f)
                Destroy(gameObject);
        }
    }
}
