/*
 * Serializable pairing of a CosmeticPart with an integer id.
 */
using UnityEngine;

[System.Serializable]
public class IDWithPart
{
    public CosmeticPart part;
    public int id;
}
