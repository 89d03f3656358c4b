/*
 * Checks single components in isolation: the rolling body's speed and touch jump, and the ads
 * singleton's persistence, ad display and reloading. Each test first calls Play.Launch, which
 * clears the engine, drops the ads singleton and deletes the saved prefs file, so no state leaks
 * between tests.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void TestRollsAtSpeedAndJumpsOnlyWhenATouchBegins()
    {
        Play.Launch();
        GameObject body = new GameObject("Body");
        Rigidbody rb = body.AddComponent<Rigidbody>();
        Test test = body.AddComponent<Test>();
        test.Speed = 3f;
        test.Jump = 2f;
        // After two frames, z velocity must equal Speed while y is left to gravity and has gone
        // negative.
        Play.Frames(2);
        Assert.Equal(3f, rb.velocity.z);
        Assert.True(rb.velocity.y < 0f);

        // A touch in its Began phase, held for one frame, must set y velocity to exactly Jump.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
        Play.Frames(1);
        Assert.Equal(2f, rb.velocity.y);
        // With no touches for 20 frames, y turns negative again, so the jump does not repeat; z
        // keeps Speed throughout.
        Input.touches = new Touch[0];
        Play.Frames(20);
        Assert.True(rb.velocity.y < 0f);
        Assert.Equal(3f, rb.velocity.z);
    }

    [Fact]
    public void OneAdsManagerSurvivesSceneLoads()
    {
        Play.Launch();
        SceneManager.LoadScene(0);
        Play.Frames(1);
        AdsManager ads = AdsManager.instance;
        int reloads = 0;
        ads.rewardBasedVideo.OnAdLoaded += (sender, args) => reloads++;
        ads.ShowVideoReward();
        // This is the reload count from one show while only one manager exists, the baseline for
        // the second show.
        int reloadsBefore = reloads;
        // Reloading the menu creates a second manager; its frames are captured to prove it loads
        // nothing.
        SceneManager.LoadScene(0);
        string output = Play.Printed(() => Play.Frames(2));
        // If the copy had also hooked the shared rewarded ad's close, this show would count more
        // reloads than the baseline.
        reloads = 0;
        ads.ShowVideoReward();

        // The copy requests no ads and adds no second reload on the shared rewarded ad's close.
        Assert.DoesNotContain("Loaded", output);
        Assert.Equal(reloadsBefore, reloads);
        Assert.Same(ads, AdsManager.instance);
        Assert.Contains(ads.gameObject, GameObject.FindGameObjectsWithTag("Untagged"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "AdsManager");
    }

    [Fact]
    public void AdsManagerShowsLoadedAdsAndRequestsTheNext()
    {
        Play.Launch();
        SceneManager.LoadScene(0);
        Play.Frames(1);
        AdsManager ads = AdsManager.instance;
        GoogleMobileAds.Api.InterstitialAd first = ads.interstitial;
        int interstitials = 0, rewards = 0;
        first.OnAdOpening += (sender, args) => interstitials++;
        ads.rewardBasedVideo.OnAdRewarded += (sender, args) => rewards++;

        ads.ShowInterstitial();
        Assert.Equal(1, interstitials);
        // Showing the interstitial must swap in a new one that is already loaded.
        Assert.NotSame(first, ads.interstitial);
        Assert.True(ads.interstitial.IsLoaded());

        ads.ShowVideoReward();
        Assert.Equal(1, rewards);
        Assert.True(ads.rewardBasedVideo.IsLoaded());

        string output = Play.Printed(() =>
        {
            ads.ShowBanner();
            ads.HideBanner();
        });
        Assert.Equal("[ad] banner shown" + Environment.NewLine + "[ad] banner hidden" + Environment.NewLine, output);
    }
}
