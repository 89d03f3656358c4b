/*
 * Builds the level track once, in Awake. It picks one colour from a random group of three, places
 * a first platform, then chains 15 platforms of random length 6, 9 or 12. Each one is placed after
 * the previous at an offset found from the two lengths, and traps are spawned according to its
 * length. It then adds a closing platform of length 9 with one trap and Traps[4] just past it.
 * OldObject always holds the previous platform so each new one can be placed against it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnStack : MonoBehaviour
{
    public GameObject OldObject;
    public GameObject NewObject;
    public GameObject Stack;
    public GameObject[] Traps;
    public Color[] Colors;
    public Color NewColor;

    float PZ;
    float SZ;

    float Position;
    float Scale;

    float PFork;

    public float XPos;

    int R;
    int Range;

    /// <summary>
    /// Public and static, so the chosen group can be read from other classes.
    /// </summary>
    public static int ColorRange;

    void Awake()
    {
        // Integer Random.Range excludes its maximum, so ColorRange is 0 to 5 and each case picks
        // one of three neighbouring entries. Example: case 2 picks index 6, 7 or 8, so Colors
        // needs at least 18 entries.
        ColorRange = Random.Range(0, 6);
        switch (ColorRange)
        {
            case 0:
                Range = Random.Range(0, 3);
                NewColor = Colors[Range];
                break;
            case 1:
                Range = Random.Range(3, 6);
                NewColor = Colors[Range];
                break;
            case 2:
                Range = Random.Range(6, 9);
                NewColor = Colors[Range];
                break;
            case 3:
                Range = Random.Range(9, 12);
                NewColor = Colors[Range];
                break;
            case 4:
                Range = Random.Range(12, 15);
                NewColor = Colors[Range];
                break;
            case 5:
                Range = Random.Range(15, 18);
                NewColor = Colors[Range];
                break;
        }

        // The starting platform always has length 6 at z 2, which sets the base for the chain
        // below.
        OldObject = Instantiate(this.Stack, new Vector3(XPos, 0.25f, 2), Quaternion.identity);
        OldObject.GetComponent<Transform>().localScale = new Vector3(0.5f, 2f, 6f);
        OldObject.GetComponent<MeshRenderer>().material.color = NewColor;

        for (int b = 0; b < 15; b++)
        {
            // R picks the length and later the trap pattern: 0 gives 6, 1 gives 9, 2 gives 12.
            R = Random.Range(0, 3);
            switch (R)
            {
                case 0:
                    Scale = 6;
                    break;
                case 1:
                    Scale = 9;
                    break;
                case 2:
                    Scale = 12;
                    break;
            }

            NewObject = Instantiate(this.Stack, new Vector3(XPos, 0.25f, 0), Quaternion.identity);
            NewObject.GetComponent<Transform>().localScale = new Vector3(0.5f, 2f, Scale);

            // PZ is the previous platform's centre and SZ the gap between centres, looked up from
            // the two lengths; every pair of 6, 9 and 12 has a branch. Example: old length 6 at z
            // 2 and new length 9 give SZ 9 and z 11; a second 9 after it gives SZ 10 and z 21.
            if (NewObject.transform.localScale.z == OldObject.transform.localScale.z)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z + 1.0f;
            }
            else if (NewObject.transform.localScale.z == 6 && OldObject.transform.localScale.z == 3)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z;
            }
            else if (NewObject.transform.localScale.z == 9 && OldObject.transform.localScale.z == 3)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z - 2.0f;
            }
            else if (NewObject.transform.localScale.z == 12 && OldObject.transform.localScale.z == 3)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z - 3.0f;
            }
            else if (NewObject.transform.localScale.z == 3 && OldObject.transform.localScale.z == 6)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z;
            }
            else if (NewObject.transform.localScale.z == 9 && OldObject.transform.localScale.z == 6)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z;
            }
            else if (NewObject.transform.localScale.z == 12 && OldObject.transform.localScale.z == 6)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z - 2.0f;
            }
            else if (NewObject.transform.localScale.z == 3 && OldObject.transform.localScale.z == 9)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z - 2.0f;
            }
            else if (NewObject.transform.localScale.z == 6 && OldObject.transform.localScale.z == 9)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z;
            }
            else if (NewObject.transform.localScale.z == 12 && OldObject.transform.localScale.z == 9)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z;
            }
            else if (NewObject.transform.localScale.z == 3 && OldObject.transform.localScale.z == 12)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z - 3.0f;
            }
            else if (NewObject.transform.localScale.z == 6 && OldObject.transform.localScale.z == 12)
            {
                PZ = OldObject.transform.position.z;
                SZ = OldObject.transform.localScale.z - 2.0f;
            }
            else if (NewObject.transform.localScale.z == 9 && OldObject.transform.localScale.z == 12)
            {
                PZ = OldObject.transform.position.z;
                SZ = NewObject.transform.localScale.z + 3.0f;
            }

            Position = PZ + SZ;

            NewObject.GetComponent<Transform>().position = new Vector3(XPos, 0.25f, Position);
            NewObject.GetComponent<MeshRenderer>().material.color = NewColor;

            // On a length-6 platform one of two traps is chosen: Traps[5] raised to 1.625 and
            // rotated, or Traps[3] at the platform centre.
            if (R == 0)
            {
                // Traps use this spawner's own x, not XPos.
                switch ((Random.Range(0, 2)))
                {
                    case 0:
                        Instantiate(Traps[5], new Vector3(this.transform.position.x, 1.625f, NewObject.transform.position.z), Quaternion.Euler(-90f, 90f, 0f));
                        break;
                    case 1:
                        Instantiate(Traps[3], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z), Quaternion.identity);
                        break;
                }
            }
            else if (R == 1)
            {
                // PFork is an integer from 1 to 3 here, used as a z offset for Traps[0] to
                // Traps[2]; Traps[3] sits at the centre with no offset.
                int Objects = Random.Range(0, 4);
                PFork = Random.Range(1, 4);
                switch (Objects)
                {
                    case 0:
                        for (int i = 0; i < 1; i++)
                        {
                            Instantiate(Traps[0], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                        }
                        break;
                    case 1:
                        for (int i = 0; i < 1; i++)
                        {
                            Instantiate(Traps[1], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < 1; i++)
                        {
                            Instantiate(Traps[2], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                        }
                        break;
                    case 3:
                        for (int i = 0; i < 1; i++)
                        {
                            Instantiate(Traps[3], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z), Quaternion.identity);
                        }
                        break;
                }
                PFork = 0;
            }
            else if (R == 2)
            {
                // A length-12 platform gets two traps of the same kind, the first between 0.25 and
                // 1 past the centre and the second 4 to 7 units past it.
                PFork = Random.Range(0.25f, 1);
                switch ((Random.Range(0, 3)))
                {

                    case 0:
                        for (int i = 0; i < 2; i++)
                        {
                            Instantiate(Traps[0], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                            PFork = Random.Range(4, 8);
                        }
                        break;
                    case 1:
                        for (int i = 0; i < 2; i++)
                        {
                            Instantiate(Traps[1], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                            PFork = Random.Range(4, 8);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < 2; i++)
                        {
                            Instantiate(Traps[2], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                            PFork = Random.Range(4, 8);
                        }
                        break;
                }
                PFork = 0;
            }

            // Makes this platform the reference for placing the next one.
            OldObject = NewObject.gameObject;
        }

        // The closing platform always has length 9, so only the three branches for an old length
        // of 6, 9 or 12 are needed.
        NewObject = Instantiate(this.Stack, new Vector3(XPos, 0.25f, 0), Quaternion.identity);
        NewObject.GetComponent<Transform>().localScale = new Vector3(0.5f, 2f, 9f);

        if (NewObject.transform.localScale.z == OldObject.transform.localScale.z)
        {
            PZ = OldObject.transform.position.z;
            SZ = OldObject.transform.localScale.z + 1.0f;
        }
        else if (NewObject.transform.localScale.z == 9 && OldObject.transform.localScale.z == 6)
        {
            PZ = OldObject.transform.position.z;
            SZ = NewObject.transform.localScale.z;
        }
        else if (NewObject.transform.localScale.z == 9 && OldObject.transform.localScale.z == 12)
        {
            PZ = OldObject.transform.position.z;
            SZ = NewObject.transform.localScale.z + 3.0f;
        }

        Position = PZ + SZ;

        NewObject.GetComponent<Transform>().position = new Vector3(XPos, 0.25f, Position);
        NewObject.GetComponent<MeshRenderer>().material.color = NewColor;

        // Integer range, so the trap sits 2 or 3 units past the centre, except Traps[3], which
        // sits at the centre.
        PFork = Random.Range(2, 4);

        for (int i = 0; i < 1; i++)
        {
            switch ((Random.Range(0, 4)))
            {
                case 0:
                    Instantiate(Traps[0], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                    break;
                case 1:
                    Instantiate(Traps[1], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                    break;
                case 2:
                    Instantiate(Traps[2], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + PFork), Quaternion.identity);
                    break;
                case 3:
                    Instantiate(Traps[3], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z), Quaternion.identity);
                    break;
            }
        }

        // Traps[4] is placed 4 units past the closing platform's centre, after all other traps.
        Instantiate(Traps[4], new Vector3(this.transform.position.x, 0f, NewObject.transform.position.z + 4), Quaternion.identity);

        OldObject = NewObject.gameObject;
    }
}
