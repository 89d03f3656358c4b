using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void TestKeepsItsBodyClimbingAtAConstantRate()
    {
        Play.Launch();
        GameObject body = new GameObject("Body");
        body.AddComponent<Rigidbody>();
        Test test = body.AddComponent<Test>();
        test.Speed = 3f;
        test.Jump = 2f;
        Play.Frames(2);
        Vector3 before = body.transform.position;
        Play.Frames(1);
        Vector3 step = body.transform.position - before;
        Play.Frames(10);
        Vector3 after = body.transform.position - before;

        Assert.Equal(3f * 0.02f, step.z, 4);
        Assert.True(step.y > 0f);
        Assert.Equal(step.y * 11f, after.y, 4);
        Assert.Equal(step.z * 11f, after.z, 4);
    }

    [Fact]
    public void OneAdsManagerSurvivesSceneLoads()
    {
        Play.Launch();
        SceneManager.LoadScene(0);
        Play.Frames(1);
        AdsManager ads = AdsManager.instance;
        SceneManager.LoadScene(0);
        Play.Frames(2);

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
        Assert.NotSame(first, ads.interstitial);
        Assert.True(ads.interstitial.IsLoaded());

        ads.ShowVideoReward();
        Assert.Equal(1, rewards);
        Assert.True(ads.rewardBasedVideo.IsLoaded());

        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        ads.ShowBanner();
        ads.HideBanner();
        Console.SetOut(console);
        Assert.Equal("[ad] banner shown" + Environment.NewLine + "[ad] banner hidden" + Environment.NewLine, output.ToString());
    }
}
