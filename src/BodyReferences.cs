using UnityEngine;

/// <summary>
/// The climber: its limbs, each with the transform that holds that limb's joints.
/// </summary>
public class BodyReferences : MonoBehaviour
{
    public Limb[] limbs;

    [System.Serializable]
    public class Limb
    {
        public Transform parent;
    }
}
