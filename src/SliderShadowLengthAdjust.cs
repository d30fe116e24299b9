/*
 * Scales the shadow sprite's height to the length of the parent slider's capsule collider, and
 * does so in edit mode as well.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
public class SliderShadowLengthAdjust : MonoBehaviour
{
    public float originalLength = 3.03f;
    public float originalWidth = 1.1f;
    public float originalHeight = 5.05f;

    private void Awake()
    {
        SetLength();
    }

    [Button(ButtonSizes.Small)]
    public void SetLength()
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();
        CapsuleCollider2D collider = GetComponentInParent<SliderDot>().GetComponent<CapsuleCollider2D>();
        if (collider != null)
            spriteRenderer.size = new Vector2(originalWidth, originalHeight * collider.size.y / originalLength);
    }
}
