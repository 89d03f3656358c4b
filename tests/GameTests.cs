/*
 * End-to-end tests that play the menu and level scenes through the Play helpers. They cover the
 * saved level, the generated track, rolling and jumping, gaps, forks, diamonds, the finish, the
 * camera spin, scoring, the record banner and the Next and Restart buttons. Play.Level starts a
 * fresh launch, seeds Random with 1 and writes CurrentLevel and the carried Score before pressing
 * Play, so every run builds the same track.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    static float Z(GameObject o) => o.transform.position.z;

    [Fact]
    public void MenuShowsTheSavedLevelAndPlayLoadsTheLevel()
    {
        Play.Launch();
        SceneManager.LoadScene(0);
        Play.Frames(1);
        // With a fresh prefs file the menu shows level 1 and also stores it.
        Assert.Equal("1", Program.Menu.Level.text);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));

        // Level 4 and a score of 30 are saved; reopening the menu must show 4 and reset the score
        // to 0.
        PlayerPrefs.SetInt("CurrentLevel", 4);
        PlayerPrefs.SetInt("Score", 30);
        SceneManager.LoadScene(0);
        Play.Frames(1);
        Assert.Equal("4", Program.Menu.Level.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));

        // Play loads build index 1, whose level text repeats the saved level.
        Program.Menu.Play();
        Play.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("4", Program.Game.CText.text);
    }

    [Fact]
    public void TrackIsSeventeenSegmentsOfOneColourWithTrapsByLength()
    {
        Play.Level();
        GameObject[] segments = GameObject.FindGameObjectsWithTag("Stack");
        GameObject[] traps = new[] { "Fork", "Cam", "Diamond" }.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
        float Length(int i) => segments[i].transform.localScale.z;

        Assert.Equal(17, segments.Length);
        Color colour = segments[0].GetComponent<MeshRenderer>().material.color;
        Assert.All(segments, s => Assert.Equal(colour, s.GetComponent<MeshRenderer>().material.color));
        // The shared colour must come from the block of three starting at 3 * ColorRange; for
        // example, ColorRange 2 allows entries 6, 7 and 8.
        Assert.Contains(colour, Program.Track.Colors.Skip(3 * SpawnStack.ColorRange).Take(3));
        // The first segment is centred at z 2 and is 6 long, so it spans z -1 to 5; the last one
        // is 9 long.
        Assert.Equal((2f, 6f, 9f), (Z(segments[0]), Length(0), Length(16)));
        for (int i = 1; i < 17; i++)
        {
            float a = Length(i - 1), b = Length(i), centre = Z(segments[i]);
            // Centre to centre: equal lengths L give L+1; 6 and 9 give 9, 6 and 12 give 10, 9 and 12 give 12.
            Assert.Equal(a == b ? a + 1 : (a + b) switch { 15 => 9, 18 => 10, _ => 12 }, centre - Z(segments[i - 1]));

            // A segment owns the traps from its own centre up to the next segment's centre; the
            // last segment owns everything past its centre.
            GameObject[] own = traps.Where(t => Z(t) >= centre && (i == 16 || Z(t) < Z(segments[i + 1]))).ToArray();
            float[] at = own.Select(t => Z(t) - centre).ToArray();
            // A 6-long segment carries exactly one diamond or Cam, placed at its centre.
            if (b == 6)
            {
                Assert.True(own.Single().CompareTag("Diamond") || own.Single().CompareTag("Cam"));
                Assert.Equal(0f, at[0]);
            }
            else if (b == 9)
            {
                // A 9-long segment carries one trap: a Cam at the centre, or else a trap at a
                // whole-unit offset of 1 to 3, or 2 to 3 on the last segment.
                Assert.True(own.Single().CompareTag("Cam") ? at[0] == 0f : at[0] >= (i == 16 ? 2 : 1) && at[0] <= 3 && at[0] % 1 == 0);
            }
            else
            {
                // The remaining 12-long segments carry two forks with the same name: the first
                // 0.25 to 1 past the centre, the second 4 to 7 past it.
                Assert.All(own, t => Assert.True(t.CompareTag("Fork")));
                Assert.Equal(own[0].name, own[1].name);
                Assert.InRange(at[0], 0.25f, 1f);
                Assert.Contains(at[1], new[] { 4f, 5f, 6f, 7f });
            }
        }
        // The finish sits 4 units beyond the last segment's centre.
        Assert.Equal(Z(segments[16]) + 4f, Z(Play.First("Finished")));
    }

    [Fact]
    public void BallRollsOnAndJumpsOncePerTap()
    {
        Play.Level();
        Rigidbody body = Program.Ball.GetComponent<Rigidbody>();
        float z = Z(Program.Ball.gameObject);
        // In 0.2 seconds the ball moves about 1 unit, to one decimal, at the rest height that
        // PutBall also uses.
        Play.Seconds(0.2f);
        Assert.Equal(1f, Z(Program.Ball.gameObject) - z, 1);
        Assert.Equal(1.375f, Program.Ball.transform.position.y, 3);

        int jumps = 0;
        for (int frame = 0; frame < 60; frame++)
        {
            // The touch begins on frame 0 and ends on frame 1, and none follows; only a crossing
            // of y velocity above 4 counts, so exactly one jump is allowed.
            TouchPhase[] phases = frame == 0 ? new[] { TouchPhase.Began } : frame == 1 ? new[] { TouchPhase.Ended } : new TouchPhase[0];
            Input.touches = phases.Select(phase => new Touch { phase = phase }).ToArray();
            float before = body.velocity.y;
            Play.Frames(1);
            jumps += body.velocity.y > 4f && before <= 4f ? 1 : 0;
        }
        Assert.Equal(1, jumps);
    }

    [Fact]
    public void FallingIntoAGapEndsTheGameAndShowsGameOver3SecondsLater()
    {
        Play.Level();
        Play.Until(() => MainGame.IsOver);
        // The first segment ends at z 5, so the ball must fall into the gap just past it.
        Assert.InRange(Z(Program.Ball.gameObject), 5f, 6.5f);
        Assert.False(Program.Ball.gameObject.activeSelf);
        // GameOver must still be hidden at 2.9 seconds and shown by 3.1.
        Play.Seconds(2.9f);
        Assert.False(Program.Game.GameOver.activeSelf);
        Play.Seconds(0.2f);
        Assert.True(Program.Game.GameOver.activeSelf);
    }

    [Fact]
    public void HittingAForksBladeEndsTheGame()
    {
        Play.Level();
        GameObject fork = Play.First("Fork");
        // Placed 1.5 units before a fork, the ball must die within a second, no more than half a
        // unit in front of it.
        Play.PutBall(Z(fork) - 1.5f);
        Play.Until(() => MainGame.IsOver, 1f);
        Assert.InRange(Z(Program.Ball.gameObject), Z(fork) - 0.5f, Z(fork));
    }

    [Fact]
    public void DiamondsAreTakenAndTheFinishWinsWithWinShown2SecondsLater()
    {
        Play.Level();
        GameObject diamond = Play.First("Diamond");
        // One unit before the diamond, half a second is enough to collect it without ending the
        // game.
        Play.PutBall(Z(diamond) - 1f);
        Play.Seconds(0.5f);
        Assert.DoesNotContain(diamond, GameObject.FindGameObjectsWithTag("Diamond"));
        Assert.False(MainGame.IsOver);

        // 0.4 units before the finish the win comes within a second; LevelCompleted appears at
        // once and Win only between 1.9 and 2.1 seconds later.
        Play.PutBall(Z(Play.First("Finished")) - 0.4f);
        Play.Until(() => MainGame.IsWin, 1f);
        Assert.True(Ball.IsFinish);
        Assert.True(Program.Game.LevelCompleted.activeSelf);
        Play.Seconds(1.9f);
        Assert.False(Program.Game.Win.activeSelf);
        Play.Seconds(0.2f);
        Assert.True(Program.Game.Win.activeSelf);
        Assert.False(Program.Ball.gameObject.activeSelf);
    }

    [Fact]
    public void CameraTakesItsColourStartsForksAndSpinsOnceAtCam()
    {
        Play.Level();
        Cameras view = Program.View;
        // The background takes the Colors entry at index ColorRange.
        Assert.Equal(view.Colors[SpawnStack.ColorRange], view.GetComponent<Camera>().backgroundColor);

        GameObject[] forks = GameObject.FindGameObjectsWithTag("Fork");
        // With the ball 9.5 units before the first fork, two frames start that fork's Animator but
        // not the second's.
        Play.PutBall(Z(forks[0]) - 9.5f);
        Play.Frames(2);
        Assert.True(forks[0].GetComponent<Animator>().enabled);
        Assert.False(forks[1].GetComponent<Animator>().enabled);

        Play.PutBall(Z(Play.First("Cam")) - 1f);
        // While the camera spins, time runs at 0.4375.
        Play.Until(() => Cameras.Rotation, 1f);
        Assert.Equal(0.4375f, Time.timeScale);
        // The spin must last 35 to 37 steps, then restore normal time and an unrotated camera and
        // show exactly one Greats object, which is gone 1.3 seconds later.
        float spin = Play.Until(() => !Cameras.Rotation, 2f);
        Assert.InRange(spin / Program.Step, 35, 37);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Quaternion.identity, view.transform.rotation);
        Assert.Single(view.Greats, great => great.activeSelf);
        Play.Seconds(1.3f);
        Assert.DoesNotContain(view.Greats, great => great.activeSelf);
    }

    [Fact]
    public void ScoreIsTheBallsZPlusTheCarriedScoreAndTheBestIsSaved()
    {
        Play.Level(carried: 100);
        // Slow enough to stay on the first segment.
        Program.Ball.Speed = 1f;
        Play.Seconds(4.5f);
        Assert.Equal((int)Z(Program.Ball.gameObject) + 100, MainGame.Score);
        Assert.Equal(104, MainGame.Score);
        Assert.Equal("104", Program.Game.SText.text);
        Assert.Equal(104, PlayerPrefs.GetInt("BestScore"));
        Assert.False(Program.Game.NewRecord.activeSelf);
    }

    [Fact]
    public void RecordBannerShowsPast120OnceALevel()
    {
        // A carried score of 150 shows the banner at once; it hides after about 3 seconds and must
        // not come back as the score rises to 154.
        Play.Level(carried: 150);
        Program.Ball.Speed = 1f;
        Assert.True(Program.Game.NewRecord.activeSelf);
        Play.Seconds(3.1f);
        Assert.False(Program.Game.NewRecord.activeSelf);
        Play.Seconds(1f);
        Assert.Equal(154, PlayerPrefs.GetInt("BestScore"));
        Assert.False(Program.Game.NewRecord.activeSelf);
    }

    [Fact]
    public void NextRaisesTheLevelCarriesTheScoreAndShowsAnInterstitial()
    {
        Play.Level();
        int shown = 0;
        AdsManager.instance.interstitial.OnAdOpening += (sender, args) => shown++;
        Play.PutBall(Z(Play.First("Finished")) - 0.4f);
        Play.Until(() => Program.Game.Win.activeSelf, 3f);
        int score = MainGame.Score;
        MainGame game = Program.Game;
        // Next must open exactly one interstitial, then the new scene's game replaces the old one.
        game.Next();
        Assert.Equal(1, shown);
        Play.Until(() => Program.Game != game, 1f);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("2", Program.Game.CText.text);
        // The finished run's score is saved as the carried score and added to the ball's
        // whole-unit z.
        Assert.Equal(score, PlayerPrefs.GetInt("Score"));
        Assert.Equal(score + (int)Z(Program.Ball.gameObject), MainGame.Score);
    }

    [Fact]
    public void RestartClearsTheScoreAndReloadsTheSameLevel()
    {
        Play.Level(2);
        Play.Until(() => Program.Game.GameOver.activeSelf, 5f);
        MainGame game = Program.Game;
        // Restart zeroes the saved score before reloading, so the same level returns with a score
        // text of 0.
        game.Restart();
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Play.Until(() => Program.Game != game, 1f);
        Assert.Equal("2", Program.Game.CText.text);
        Assert.Equal("0", Program.Game.SText.text);
    }

    [Fact]
    public void RestartAfterARunOf100ShowsTheInterstitialPastLevel1()
    {
        foreach (int level in new[] { 1, 2 })
        {
            // With 120 carried, restarting after a loss shows the interstitial on level 2 but not
            // on level 1.
            Play.Level(level, carried: 120);
            int shown = 0;
            AdsManager.instance.interstitial.OnAdOpening += (sender, args) => shown++;
            Play.Until(() => Program.Game.GameOver.activeSelf, 5f);
            Program.Game.Restart();
            Assert.Equal(level == 1 ? 0 : 1, shown);
        }
    }
}
