/*
 * Makes the camera follow the ball along z, trigger each fork's animation as the ball nears it,
 * and spin around the ball while the static Rotation flag is set. Update gathers the Fork-tagged
 * objects on its first frame and steps through them in the order FindGameObjectsWithTag returns
 * them. The z follow in LateUpdate stops once the ball passes the current fork. The background
 * colour is chosen from SpawnStack.ColorRange at start.
 */
using System.Collections;
using UnityEngine;

public class Cameras: MonoBehaviour {

    public Transform Balls;
    public bool Play, DisableFork;

    public static bool Rotation;

    public GameObject Fork;
    public GameObject[] Forks;

    public GameObject[] Greats;

    public Color[] Colors;

    public AudioSource AS;
    public AudioClip Great;

    public Vector3 VR, Distance;

    /// <summary>
    /// Index of the next fork to target; it starts at 1 because Forks[0] is taken first.
    /// </summary>
    private int i = 1;

    private void Start() {

        // A ColorRange of 0 to 5 picks Colors at that index; any other value leaves the camera
        // colour unchanged.
        switch (SpawnStack.ColorRange) {

            case 0:
                GetComponent<Camera>().backgroundColor = Colors[0];
                break;
            case 1:
                GetComponent<Camera>().backgroundColor = Colors[1];
                break;
            case 2:
                GetComponent<Camera>().backgroundColor = Colors[2];
                break;
            case 3:
                GetComponent<Camera>().backgroundColor = Colors[3];
                break;
            case 4:
                GetComponent<Camera>().backgroundColor = Colors[4];
                break;
            case 5:
                GetComponent<Camera>().backgroundColor = Colors[5];
                break;


        }

        Play = true;

        Rotation = false;

        DisableFork = true;

    }

    private void Update() {

        if (Play) {

            // Runs once, on the first Update, and needs at least one Fork-tagged object, or
            // Forks[0] throws.
            Forks = GameObject.FindGameObjectsWithTag("Fork");

            Fork = Forks[0];

            Play = false;

        }



        Distance = Fork.transform.position - Balls.position;



        // Within 7 units the target moves to the next fork. At 10 or less after int truncation,
        // the current fork's Animator is enabled once, guarded by DisableFork; for example, 10.9
        // truncates to 10 and starts the animation.
        if (Distance.z <= 7f && i < Forks.Length) {

            DisableFork = true;

            Fork = Forks[i];

            i = i + 1;
        }
        else if ((int) Distance.z <= 10 && DisableFork == true) {

            Fork.GetComponent<Animator>().enabled = true;

            DisableFork = false;

        }



    }

    private void LateUpdate() {

        if (Rotation == false && Balls.position.z < Fork.transform.position.z && !Ball.IsOver) {

            // The camera follows only while the ball is short of the current fork, with x pinned
            // at 0 and height at 3.
            transform.position = new Vector3(0f, 3f, Balls.position.z - VR.z);

        }

        if (Rotation == true && !MainGame.IsOver) {

            transform.RotateAround(Balls.transform.position, Vector3.down,

                500f * Time.fixedDeltaTime);

            // Compares the quaternion y components, not angles, to decide that the spin is over.
            if (transform.rotation.y >= Balls.rotation.y) {

                if (MainGame.StopRecord) {

                    Greats[Random.Range(0, Greats.Length)].SetActive(true);

                    AS.PlayOneShot(Great);

                    StartCoroutine(Disabled());

                }

                Rotation = false;

                // Restores the normal time rate slowed by the ball's Cam trigger, then snaps the
                // camera back to x 0 with no rotation.
                Time.timeScale = 1f;

                transform.position = new Vector3(0f,

                    transform.position.y, transform.position.z);

                transform.rotation = Quaternion.Euler(0f, 0f, 0f);

            }

        }

    }

    private IEnumerator Disabled() {

        // By this point timeScale is back to 1, so the popups stay for about 1.25 real seconds.
        yield return new WaitForSeconds(1.25f);

        for (int i = 0; i < Greats.Length; i++) {

            Greats[i].SetActive(false);

        }

    }

}
