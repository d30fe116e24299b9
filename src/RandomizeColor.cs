/*
 * Gives each direct child's Image a colour picked at random from the array, once at start; Range's
 * integer upper bound is exclusive, so every entry can be picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomizeColor : MonoBehaviour
{
    public Color[] RandomizeColours;

    void Start()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<Image>().color = RandomizeColours[Random.Range(0, RandomizeColours.Length)];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
