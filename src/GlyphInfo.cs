using UnityEngine;

public class GlyphInfo : MonoBehaviour {

    /// <summary>
    /// Half a glyph's width. Layout advances by twice this per glyph.
    /// </summary>
    public float radius;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
