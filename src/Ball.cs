/*
 * Drives the player ball, a Rigidbody that keeps a forward z speed while above ground, jumps on a
 * touch, and reports falls, wins and pickups through static flags. Update turns the first touch
 * into the IsDrag/UnDrag pair, and FixedUpdate consumes that pair, using a downward raycast to
 * measure the height above the collider below. Collisions and triggers set IsOver, IsFinish and
 * MainGame's flags and spawn splatter and diamond effects. A Cam trigger starts the camera spin by
 * slowing time and setting Cameras.Rotation.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class Ball: MonoBehaviour {

    private Rigidbody RB;

    public float Speed, Jump, Distance;
    public bool Active;
    /// <summary>
    /// These flags are static, so all balls share them and Start resets them; Cameras reads IsOver.
    /// </summary>
    public static bool IsOver, IsFinish;
    private bool StopSplate;

    /// <summary>
    /// A jump needs IsDrag true and UnDrag false, and the jump sets UnDrag back to true, so one
    /// touch gives at most one jump.
    /// </summary>
    private bool IsDrag, UnDrag;

    public GameObject PS, DMEffect;
    public GameObject[] Splatter;

    public AudioSource AS;
    public AudioClip[] Clips;

    public Vector3 VR;

    private Touch Touch;

    private RaycastHit Hit = new RaycastHit();

    private void Start() {

        IsOver = false;
        IsFinish = false;
        StopSplate = true;

        Active = true;
        UnDrag = true;
        IsDrag = false;

        RB = GetComponent<Rigidbody>();

    }

    private void FixedUpdate() {



        if (Physics.Raycast(transform.position, Vector3.down, out Hit)) {
            Debug.DrawLine(transform.position, Hit.point, Color.red);

            // Height is measured from the hit collider's transform origin, not from Hit.point. For
            // example, a ball at y 2.0 over a stack at y 1.0 gives 1.0, which re-arms Active (at
            // most 1.2) and allows a jump (at most 1.15).
            Distance = transform.position.y - Hit.collider.transform.position.y;


            if (Distance <= 1.2f && !Active) {

               

                Active = true;

                Speed = 5f;

            }

        }

        // Forward speed is forced only while Distance is at least 1.1. If the raycast misses,
        // Distance keeps its last value.
        if (Distance >= 1.1f) {

            RB.velocity = new Vector3(RB.velocity.x, RB.velocity.y, Speed);

        }

        if (IsDrag && !UnDrag && Distance <= 1.15f && Active) {

            RB.velocity = new Vector3(RB.velocity.x, Jump, RB.velocity.z);

            AS.PlayOneShot(Clips[0]);

            // Speed drops to 4 during the jump and returns to 5 once the ball is back within 1.2
            // with Active false.
            Speed = 4f;

            UnDrag = true;

            Active = false;

            StopSplate = true;



        }
        else if (transform.position.y <= 1.325f && Hit.collider == null) {

            // Reached when no jump fires, the raycast found nothing below, and the ball is at or
            // below 1.325, that is, the ball has fallen off.
            IsOver = true;

            MainGame.IsOver = true;



        }

    }

    private void Update() {


        // Touches are read only while UnDrag is true, so after a Began the Ended phase is not
        // seen; the jump in FixedUpdate resets UnDrag instead.
        if (Input.touchCount > 0 && UnDrag == true) {

            Touch = Input.GetTouch(0);

            if (Touch.phase == TouchPhase.Began) {

                IsDrag = true;

                UnDrag = false;

            }
            else if (Touch.phase == TouchPhase.Ended) {

                IsDrag = false;

                UnDrag = true;

            }

        }



    }

    private void OnCollisionEnter(Collision Coll) {

        Active = true;

        // StopSplate lets only the first Stack contact after each jump (or after Start) leave a
        // splatter.
        if (Coll.gameObject.CompareTag("Stack") && StopSplate == true) {

            StopSplate = false;

            // The splatter lies flat at a fixed height of 1.275 under the ball and is removed
            // after three seconds.
            GameObject SPLATTER = Instantiate(Splatter[Random.Range(0, Splatter.Length)],

                new Vector3(transform.position.x, 1.275f, transform.position.z), Quaternion.Euler(90f, 0f, 0f));

            Destroy(SPLATTER, 3f);

        }
        else if (Coll.gameObject.CompareTag("Destroy")) {

            IsOver = true;

            MainGame.IsOver = true;



        }

    }

    private void OnTriggerEnter(Collider Other) {

        if (Other.CompareTag("Finish")) {

            IsFinish = true;

            MainGame.IsWin = true;



        }
        else if (Other.CompareTag("Diamond")) {

            AS.PlayOneShot(Clips[1]);

            GameObject DIAMOND = Instantiate(DMEffect,

                new Vector3(transform.position.x, Other.transform.position.y + 0.5f, transform.position.z + 3.5f), Quaternion.Euler(-90f, 0, 0f));

            Destroy(Other.gameObject);

            Destroy(DIAMOND, 3f);



        }
        else if (Other.CompareTag("Cam")) {

            // Slows the game while Cameras spins; Cameras sets timeScale back to 1 when the turn
            // ends.
            Time.timeScale = 0.4375f;

            Cameras.Rotation = true;



        }

    }

    public void Over() {

 

        Instantiate(PS, transform.position + VR, Quaternion.identity);

    }

}
