/*
 * An editor button lays out the first ten children of each limb's parent in a straight horizontal
 * row, spaced by the arm or leg distance.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[RequireComponent(typeof(BodyReferences))]
public class AdjustLimbsLength : MonoBehaviour
{
    [Header("Originally 0.15 for both")]
    public float armsJointDistance = 0.15f;
    public float legsJointDistance = 0.15f;

    [PropertyTooltip("Change Length")]
    [Button(ButtonSizes.Small)]
    public void ChangeLength()
    {
        var body = GetComponent<BodyReferences>();
        for(int limb = 0; limb < body.limbs.Length; limb++)
        {
            for(int y= 0; y < 10; y ++)
            {
                float distance = 0;
                if(limb == 0 || limb == 1) distance = armsJointDistance;
                else distance = legsJointDistance;

                // Limbs 0 and 1 use arm spacing and the rest use leg spacing; limbs 0 and 2 extend
                // toward negative x. At a spacing of 0.15, joint 3 sits 0.45 from the parent.
                if(limb == 0 || limb == 2) body.limbs[limb].parent.GetChild(y).position = body.limbs[limb].parent.position + new Vector3(distance * -y,0,0);
                else body.limbs[limb].parent.GetChild(y).position = body.limbs[limb].parent.position + new Vector3(distance * y,0,0);
            }
        }
    }
}
