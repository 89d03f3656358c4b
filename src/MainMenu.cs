/*
 * Makes sure a level is saved, defaulting to 1, and shows it. It zeros the carried score so each
 * play starts fresh; Play loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public AudioSource AS;
    public AudioClip Click;
    public Text Level;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            MainGame.CurrentLevel = 1;
            PlayerPrefs.SetInt("CurrentLevel", MainGame.CurrentLevel);
        }
        Level.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        MainGame.Score = 0;
        PlayerPrefs.SetInt("Score", MainGame.Score);
    }

    public void Play()
    {
        AS.PlayOneShot(Click);
        SceneManager.LoadScene(1);
    }
}
