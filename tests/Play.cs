using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start does: a fresh launch, the menu, then the level.
static class Play
{
    public static void Launch()
    {
        Engine.Clear();
        AdsManager.instance = null;
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        File.Delete(PlayerPrefs.FilePath);
        Engine.Scenes[0] = Program.MenuScene;
        Engine.Scenes[1] = Program.LevelScene;
    }

    // Seed 1's track has a diamond, forks, "Cam" triggers and a finish.
    public static void Level(int level = 1, int carried = 0, int seed = 1)
    {
        Launch();
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(0);
        Frames(1);
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("Score", carried);
        Program.Menu.Play();
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Program.Step);
        }
    }

    public static void Seconds(float seconds)
    {
        Frames((int)System.Math.Round(seconds / Program.Step));
    }

    // Runs frames until the condition holds, at most the given seconds; gives the seconds it took.
    public static float Until(System.Func<bool> condition, float most = 10f)
    {
        int frames = 0;
        for (; !condition(); frames++)
        {
            Assert.True(frames * Program.Step < most, "timed out");
            Frames(1);
        }
        return frames * Program.Step;
    }

    // Sets the ball down on the track at z, rolling on from there.
    public static void PutBall(float z)
    {
        Program.Ball.transform.position = new Vector3(0f, 1.375f, z);
    }

    // What the action prints, as the screen would show it.
    public static string Printed(System.Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject First(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }
}
