/*
 * Pooled object that shows one of several child variants. When collectFromChild is set, OnEnable
 * refills list with the direct children. ShowRandomContent seeds the global Random with the given
 * seed and activates only the chosen entry, so the same seed always picks the same variant.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialObject : MonoBehaviour 
{
    public float spacing;
    public bool collectFromChild;
    public List<Transform> list = new List<Transform>();

    private void OnEnable()
    {
        if (collectFromChild)
        {
            list.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                list.Add(transform.GetChild(i)); 
            }
        }
    }

    public void ShowRandomContent(int seed)
    {
        Random.InitState(seed);

        int randomID = Random.Range(0, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            if (i == randomID)
            {
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }
}
