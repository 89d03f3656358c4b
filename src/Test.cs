using UnityEngine;

public class Test : MonoBehaviour
{
    public float Speed;
    public float Jump;

    public Rigidbody RB;
    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both axes are rewritten every frame: forward speed stays at Speed and vertical speed at
        // Jump, so gravity never accumulates.
        RB.velocity = new Vector3(RB.velocity.x, RB.velocity.y, Speed);
        RB.velocity = new Vector3(RB.velocity.x, Jump, RB.velocity.z); 
    }
}
