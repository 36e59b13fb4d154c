using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadTests : MenuTestBase
{
    static string LoadingScene { get { return Prefabs.DataManager().GetComponent<DataManager>().LoadGameSceneName; } }

    [Fact]
    public void LoadingScreenCountsUpAndOpensTheSavedLevel()
    {
        Host.Reset();
        Host.RegisterScene("Level 02", () => { });
        PlayerPrefs.SetString("UserData", JsonUtility.ToJson(new UserData { CurrentLevelName = "Level 02" }));
        Open(LoadingScene);
        string tip = Get<Text>("labelInfo").text;
        Assert.Contains(tip, Enumerable.Range(1, 17).Select(i => Data.Dictionary_Languages["LABEL_LOADING_INFO_" + i]));
        List<string> shown = new List<string>();
        float start = Time.unscaledTime;
        while (Scene == LoadingScene && Time.unscaledTime < 10)
        {
            string percent = Get<Text>("labelPercent").text;
            if (!shown.Contains(percent)) shown.Add(percent);
            Host.Frame();
        }
        Assert.Equal("Level 02", Scene);
        Assert.True(Time.unscaledTime - start >= 2.6f); // at least MinimumTimeLeftLoading (3 s) from the load's start at 0.6 s
        Assert.InRange(shown.Count, 10, 16); // 11 to 16 steps, the last one ("100 %") shown while the level activates
        Assert.All(shown, p => Assert.True(int.Parse(p.TrimEnd(' ', '%')) < 100 || p == "100 %"));
    }

    [Fact]
    public void UnknownSavedLevelFallsBackToLevel01()
    {
        Host.Reset();
        PlayerPrefs.SetString("UserData", JsonUtility.ToJson(new UserData { CurrentLevelName = "Level 99" }));
        Open(LoadingScene, 5);
        Assert.Equal("Level 01", Scene);
        Assert.Equal("Level 01", Data.UserData.CurrentLevelName);
        Assert.True(Data.ModifyUserData);
    }
}
