using System.Collections.Generic;
using UnityEngine;

public class RandomizeBoard : MonoBehaviour
{
    public List<Color> possibleColors;

    MeshRenderer rend;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<MeshRenderer>();

        // The upper bound is exclusive, so this picks index 0 to 3; possibleColors needs at least
        // four entries.
        rend.material.color = possibleColors[Random.Range(0, 4)];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
