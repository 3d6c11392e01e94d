using UnityEngine;

/// <summary>
/// Empty marker. ScrapperInteract starts a drag only when the clicked collider's object carries it.
/// </summary>
public class ScrapperGrav : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
