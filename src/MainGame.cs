/*
 * Runs one level's HUD and end-of-level flow. Start resets the static flags, loads the saved level
 * from PlayerPrefs and works out how much of the progress bar each unit of forward travel is
 * worth. Update hides the balls when Ball raises its flags, and advances the bar, score and best
 * score each time Balls passes the TR marker. It then fires the win or game-over sequence once,
 * guarded by Stop. Restart and Next store Score and the level in PlayerPrefs and reload the active
 * scene after half a second, so every level runs in the same scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainGame : MonoBehaviour
{
    public GameObject[] Balle;

    public static int CurrentLevel;
    public static int NextLevel;
    public static int Score;
    public static int Pourcentage;
    public static int BestScore;

    public Text CText;
    public Text NText;
    public Text SText;
    public Text PText;
    public Text BText;
    public Text ThisLevel;
    public Image BarDistance;

    public Transform Balls;
    public Transform TR;

    public GameObject Finish;
    public GameObject GameOver;
    public GameObject LevelCompleted;
    public GameObject Win;
    public GameObject NewRecord;

    /// <summary>
    /// Static, so these flags outlive the scene reloads done by Nexts and Restarts; Start must
    /// reset them or a reloaded level would begin already won or over.
    /// </summary>
    public static bool Stop;
    public static bool IsOver;
    public static bool IsWin;
    public static bool Record;
    public static bool StopRecord;

    public AudioSource AS;
    public AudioClip[] Clips;

    /// <summary>
    /// Fraction of the bar filled per unit of z travelled, set in Start.
    /// </summary>
    public float PointDistance;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        Stop = false;
        IsWin = false;
        IsOver = false;
        Record = false;
        StopRecord = true;
        GameOver.SetActive(false);
        LevelCompleted.SetActive(false);
        Win.SetActive(false);
        // Replaces any inspector value with the object tagged "Finished" in the current scene.
        Finish = GameObject.FindGameObjectWithTag("Finished");
        BestScore = PlayerPrefs.GetInt("BestScore");
        // PlayerPrefs returns 0 for an unsaved key, so a first run starts at level 1 and stores
        // it.
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            CurrentLevel = 1;
            NextLevel = CurrentLevel + 1;
            CText.text = CurrentLevel.ToString();
            NText.text = NextLevel.ToString();
            PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        }
        else if
            (PlayerPrefs.GetInt("CurrentLevel") != 0)
        {
            CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
            NextLevel = CurrentLevel + 1;
            CText.text = CurrentLevel.ToString();
            NText.text = NextLevel.ToString();
            PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        }

        // Example: finish at z 100 and balls at z 0 give dis 100 and PointDistance 0.01, so 100
        // one-unit steps fill the bar.
        float dis = Finish.transform.position.z - Balls.transform.position.z;
        PointDistance = 1 / dis;
    }

    // Update is called once per frame
    void Update()
    {
        // Ball.IsOver is cleared below so the balls are ended only once, while Ball.IsFinish is
        // left set and hides them again every frame.
        if (Ball.IsOver == true)
        {
            for (int i = 0; i < Balle.Length; i++)
            {
                this.Balle[i].GetComponent<Ball>().Over();
                this.Balle[i].SetActive(false);
            }
            Ball.IsOver = false;
        }
        else if (Ball.IsFinish == true)
        {
            for (int i = 0; i < Balle.Length; i++)
            {
                this.Balle[i].SetActive(false);
            }
        }

        // TR moves one unit ahead each time Balls reaches it, so this branch runs once per unit
        // travelled, not once per frame.
        if (Balls.transform.position.z >= TR.transform.position.z && IsWin == false && IsOver == false)
        {

            BarDistance.fillAmount += PointDistance;
            // Adds the score carried over from earlier levels. Example: z 45.7 with 200 saved
            // gives 245.
            Score = (int)Balls.transform.position.z + PlayerPrefs.GetInt("Score");
            SText.text = Score.ToString();
            TR.transform.position = new Vector3(0, 0, TR.transform.position.z + 1);
            // Example: a fill of 0.37 shows "37%".
            Pourcentage = ((int)(BarDistance.fillAmount * 100));
            PText.text = Pourcentage.ToString() + "%";
            ThisLevel.text = CurrentLevel.ToString();
            if (MainGame.Score >= PlayerPrefs.GetInt("BestScore"))
            {
                // Record stays true until Start runs again, so the banner and sound come at most
                // once per level and only above 120 points.
                if (Record == false && StopRecord == true && Score > 120)
                {
                    NewRecord.SetActive(true);
                    AS.PlayOneShot(Clips[0]);
                    StartCoroutine(NewScores());
                    StopRecord = false;
                    Record = true;
                }
                BestScore = Score;
                BText.text = BestScore.ToString();
                PlayerPrefs.SetInt("BestScore", BestScore);
            }
            else
            {
                BestScore = PlayerPrefs.GetInt("BestScore");
                BText.text = BestScore.ToString();
            }
        }
        else if (IsWin == true && Stop == false)
        {
            // Setting Stop makes this and the game-over branch run only once.
            LevelCompleted.SetActive(true);
            AS.PlayOneShot(Clips[0]);
            StartCoroutine(Finished());
            Time.timeScale = 1;
            Stop = true;
        }
        else if (IsOver == true && Stop == false)
        {
            StartCoroutine(Over());
            AS.PlayOneShot(Clips[1]);
            Time.timeScale = 1;
            Stop = true;
        }
    }

    public void Restart()
    {
        // The interstitial is shown only when it is loaded, Score is at least 100 and the level is
        // not the first.
        if (AdsManager.instance.interstitial.IsLoaded() == true)
        {
            if (Score >= 100 && CurrentLevel != 1)
            {
                AdsManager.instance.ShowInterstitial();
            }
        }
        Score = 0;
        AS.PlayOneShot(Clips[2]);
        // Zeroing the saved score makes the reloaded level count from 0.
        PlayerPrefs.SetInt("Score", Score);
        StartCoroutine(Restarts());
    }

    public void Next()
    {
        AS.PlayOneShot(Clips[2]);
        // Saving Score lets the next level's score start from this total.
        PlayerPrefs.SetInt("Score", Score);
        CurrentLevel++;
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        StartCoroutine(Nexts());
        if (AdsManager.instance.interstitial.IsLoaded() == true)
        {
            if (CurrentLevel > 1)
            {
                AdsManager.instance.ShowInterstitial();
            }
            
        }
    }

    IEnumerator Over()
    {
        yield return new WaitForSeconds(3);
        GameOver.SetActive(true);
    }

    IEnumerator Finished()
    {
        yield return new WaitForSeconds(2);
        Win.SetActive(true);
    }

    IEnumerator Nexts()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator Restarts()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator NewScores()
    {
        // Hides the banner after 3 seconds; StopRecord turns true again, but Record keeps the
        // banner from coming back.
        yield return new WaitForSeconds(3);
        NewRecord.SetActive(false);
        StopRecord = true;
    }
}
