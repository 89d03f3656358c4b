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
        // Forward speed stays at Speed every frame; a touch that begins sets the vertical speed to
        // Jump once, and gravity brings the body back down.
        RB.velocity = new Vector3(RB.velocity.x, RB.velocity.y, Speed);
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RB.velocity = new Vector3(RB.velocity.x, Jump, RB.velocity.z); 
        }
    }
}
