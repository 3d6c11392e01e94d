using UnityEngine;

public class TestPanelStretch : MonoBehaviour {

    //Editor variable
    public float topOffset;
    //Rect used for itself
    RectTransform rectTransform;

	// Use this for initialization
	void Start () {
        //Get rect transform for itself
        rectTransform = GetComponent<RectTransform>();

        //Set anchors and size
        rectTransform.anchorMax = new Vector2(.95f, topOffset);
        // Anchors span 5% to 95% of the width and a band 0.1 tall ending at topOffset. With
        // topOffset 0.9 the band runs from 0.8 to 0.9. Zero offsets make the rect fill the anchors
        // exactly.
        rectTransform.anchorMin = new Vector2(.05f, topOffset - .1f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
    }
	
	// Update is called once per frame
	void Update () {
	}
}
