/*
 * Tests the platform services from the menu and the ad scene: Play Games sign-in, the leaderboard
 * and saving to the cloud on exit, interstitial ads counted against the level-load price, and the
 * remove-ads purchase. AdShown opens the ad scene once, checks that it moves on to the loading
 * scene and reports whether an ad was printed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : MenuTestBase
{
    // One run of the ad scene: whether an ad was shown; the loading scene opens either way
    static bool AdShown()
    {
        // An ad is recognised by the "[Ads]" marker in the printed output.
        string output = Output(() => Open("UnityAdsShow"));
        Assert.Equal(Data.LoadGameSceneName, Scene);
        return output.Contains("[Ads]");
    }

    [Fact]
    public void PlayGamesSignsInShowsTheBoardAndSavesToTheCloud()
    {
        Host.Reset();
        Open("MenuScene");
        // The leaderboard stays disabled until the sign-in checkbox connects.
        Assert.False(Get<Button>("ButtonClick_Leaderboard").interactable);
        Flip("CheckBox_PlayGameService");
        Host.Wait(1);
        Assert.True(Data.isConnected);
        Assert.True(Get<Button>("ButtonClick_Leaderboard").interactable);
        Assert.Contains(Data.Dictionary_LeaderBoard["All"], Output(() => Click("ButtonClick_Leaderboard")));

        Click("ButtonClick_ExitGame");
        List<DataManager.CLOUD_STATUS> states = new List<DataManager.CLOUD_STATUS> { Data.CloudStatus_UserData };
        // Records the cloud status every frame until the app quits. Distinct keeps first
        // occurrences in order, so the assertion fixes the order CONNECT, PROCESS_SAVE, NOT_WORK.
        while (!Host.isQuit) { Host.Frame(); states.Add(Data.CloudStatus_UserData); }
        Assert.Equal(new[] { DataManager.CLOUD_STATUS.CONNECT, DataManager.CLOUD_STATUS.PROCESS_SAVE, DataManager.CLOUD_STATUS.NOT_WORK }, states.Distinct());
        Assert.True(Saved.PlayGameService);
    }

    [Fact]
    public void AdBeforeALevelShowsAtItsPriceWithItsEvents()
    {
        Host.Reset();
        // The price is the number of level loads per ad: price minus 1 loads show none, and the
        // next one does.
        int price = Prefabs.DataManager().GetComponent<DataManager>().Dictionary_Price["LOAD_LEVEL"]["ads"];
        for (int i = 1; i < price; i++) Assert.False(AdShown());
        string output = Output(() => Open("UnityAdsShow"));
        Assert.Contains("[Ads]", output);
        Assert.Contains("_SkippableVideoAd - Level 1(Level 01)", output);
        Assert.Contains("Load Level", output);
        Assert.Equal(Data.LoadGameSceneName, Scene);
    }

    [Fact]
    public void AdCountSurvivesARestartAndStartsAgainAfterTheAd()
    {
        Host.Reset();
        int price = Prefabs.DataManager().GetComponent<DataManager>().Dictionary_Price["LOAD_LEVEL"]["ads"];
        for (int i = 1; i < price; i++) Assert.False(AdShown());
        // Destroying the DataManager stands for a restart; the count must survive in the stored
        // record.
        Object.Destroy(Data.gameObject); // a restart: the new DataManager reads the record
        Host.Frame();
        Assert.True(AdShown());
        // After an ad, counting starts again from zero.
        for (int i = 1; i < price; i++) Assert.False(AdShown());
        Assert.True(AdShown());
    }

    [Fact]
    public void UnpaidPurchaseLeavesAdsOn()
    {
        Host.Reset();
        Open("MenuScene");
        // An unpaid purchase only prints "unpaid"; ads stay enabled and the button stays visible.
        Assert.Contains("unpaid", Output(() => { Click("ButtonClick_RemoveAds"); Host.Wait(1); }));
        Assert.False(Data.isRemoveAds);
        Assert.True(Get<Button>("ButtonClick_RemoveAds").isActiveAndEnabled);
    }

    [Fact]
    public void RemovedAdsNeverShow()
    {
        Host.Reset();
        // Marked as owned before the menu opens, so the remove-ads button is never shown and no
        // run shows an ad.
        Store.TestMarkOwned(DataManager.RemoveAdsProductID);
        Open("MenuScene");
        Assert.Null(GameObject.Find("ButtonClick_RemoveAds"));
        for (int i = 0; i < 4; i++) Assert.False(AdShown());
    }

    [Fact]
    public void LevelNumberIsTheNumberInTheName()
    {
        Host.Reset();
        DataManager data = Prefabs.DataManager().GetComponent<DataManager>();
        Assert.Equal(1, data.GetLevelNumber("Level 01"));
        Assert.Equal(12, data.GetLevelNumber("Level 12"));
    }
}
