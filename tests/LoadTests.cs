/*
 * Tests the loading scene that opens the level saved in UserData. It checks that the progress text
 * counts from 0 % to 100 % over at least the minimum loading time, and that an unknown saved level
 * falls back to Level 01 and is written back to the data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadTests : MenuTestBase
{
    /// <summary>
    /// The loading scene's name is read from the DataManager prefab rather than written into the
    /// test.
    /// </summary>
    static string LoadingScene { get { return Prefabs.DataManager().GetComponent<DataManager>().LoadGameSceneName; } }

    [Fact]
    public void LoadingScreenCountsUpAndOpensTheSavedLevel()
    {
        Host.Reset();
        // An empty Level 02 is registered so the loading scene has a target to open.
        Host.RegisterScene("Level 02", () => { });
        PlayerPrefs.SetString("UserData", JsonUtility.ToJson(new UserData { CurrentLevelName = "Level 02" }));
        float start = Time.unscaledTime;
        Open(LoadingScene, 0.5f);
        // The info line must be one of the 17 localized loading texts.
        Assert.Contains(Get<Text>("labelInfo").text, Enumerable.Range(1, 17).Select(i => Data.Dictionary_Languages["LABEL_LOADING_INFO_" + i]));
        List<string> shown = new List<string>();
        // Records each new percent text, stopping when the scene changes or after 10 s of unscaled
        // time.
        while (Scene == LoadingScene && Time.unscaledTime < 10)
        {
            string percent = Get<Text>("labelPercent").text;
            if (shown.LastOrDefault() != percent) shown.Add(percent);
            Host.Frame();
        }
        Assert.Equal("Level 02", Scene);
        Assert.True(Time.unscaledTime - start >= 3.6f); // 0.6 s, then at least MinimumTimeLeftLoading (3 s)
        Assert.Equal("0 %", shown[0]);
        Assert.Equal("100 %", shown.Last());
        // Between 11 and 16 distinct values between 0 % and 100 %.
        Assert.InRange(shown.Count, 11, 16);
    }

    [Fact]
    public void UnknownSavedLevelFallsBackToLevel01()
    {
        Host.Reset();
        PlayerPrefs.SetString("UserData", JsonUtility.ToJson(new UserData { CurrentLevelName = "Level 99" }));
        // Level 99 is not a known scene, so the load goes to Level 01. The saved data is updated
        // and flagged as modified.
        Open(LoadingScene, 5);
        Assert.Equal("Level 01", Scene);
        Assert.Equal("Level 01", Data.UserData.CurrentLevelName);
        Assert.True(Data.ModifyUserData);
    }
}
