using UnityEngine;

public class RingEffect : MonoBehaviour
{
    Material mat;
    float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Takes 2 s to reach 1. Alpha fades from 1 to 0 while x and y scale grow from 0 to 2.
        timer += Time.deltaTime / 2.0f;
        if (timer >= 1.0f)
        {
            Destroy(gameObject);
        }
        else {
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1.0f - timer);
            transform.localScale = new Vector3(2.0f * timer, 2.0f * timer, transform.localScale.z);
        }


    }
}
