using UnityEngine;

public class RectTransformUpright : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Clears the world rotation once at start; later parent rotation is not undone.
        transform.rotation = Quaternion.identity;
    }
}
