using UnityEngine;

public class SetCentreOfMass : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        Rigidbody2D rb = this.GetComponent<Rigidbody2D>();
        // Uses the local origin as the centre of mass and a fixed inertia of 1.
        rb.centerOfMass = new Vector2(0, 0);
        rb.inertia = 1;
    }
}
