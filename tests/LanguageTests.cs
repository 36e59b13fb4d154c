/*
 * Drives the language scene through the MenuTestBase helpers. Choosing a language and pressing OK
 * moves on to the splash scene and stores the choice under LanguageSelected, which a later start
 * of the menu uses for its text. Clear wipes saved data only on the third tap, and right-to-left
 * text is shaped by Data.ConvertLanguageText.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : MenuTestBase
{
    [Fact]
    public void ChosenLanguageIsSavedAndTheMenuSpeaksIt()
    {
        Host.Reset();
        Open("LanguageScene");
        Assert.True(Get<Toggle>("English").isOn);
        Flip("Russian");
        Click("ButtonClick_OK");
        // Two seconds of frames let the scene change to the splash scene.
        Host.Wait(2);
        Assert.Equal("SplashScene", Scene);

        Restart("MenuScene");
        Assert.Equal("НАЧАТЬ ИГРУ", Get<Text>("label_StartGame").text);
    }

    [Fact]
    public void LanguageWithoutAFileIsNotSaved()
    {
        Host.Reset();
        Open("LanguageScene");
        // Arabic has no language file, so the scene still moves on but nothing is stored.
        Flip("Arabic");
        Click("ButtonClick_OK");
        Host.Wait(2);
        Assert.Equal("SplashScene", Scene);
        Assert.False(PlayerPrefs.HasKey("LanguageSelected"));
    }

    [Fact]
    public void ClearWipesTheDataOnTheThirdTapOnly()
    {
        Host.Reset();
        PlayerPrefs.SetString("LanguageSelected", "Russian");
        // Smoke is stored as off so that, after the wipe, Saved.EnableSmoke reading true shows the
        // stored data is gone.
        PlayerPrefs.SetString("UserData", JsonUtility.ToJson(new UserData { EnableSmoke = false }));
        Open("LanguageScene");
        // Two taps are not enough: the app keeps running and the saved language is untouched.
        Click("ButtonClick_Clear");
        Click("ButtonClick_Clear");
        Host.Wait(1);
        Assert.False(Host.isQuit);
        Assert.Equal("Russian", PlayerPrefs.GetString("LanguageSelected"));

        // The third tap quits and clears the stored keys.
        Click("ButtonClick_Clear");
        Host.Wait(1);
        Assert.True(Host.isQuit);
        Assert.False(PlayerPrefs.HasKey("LanguageSelected"));
        Assert.True(Saved.EnableSmoke);
    }

    [Fact]
    public void RightToLeftTextIsShapedAndReversedOtherTextIsKept()
    {
        Host.Reset();
        Open("LanguageScene");
        Assert.Equal("\uFEE6\uFEE3", Data.ConvertLanguageText("\u0645\u0646")); // "من": initial meem, final noon, right to left
        // Cyrillic letters and digits pass through unchanged.
        Assert.Equal("Русский 12", Data.ConvertLanguageText("Русский 12"));
        Assert.Equal(Data.ConvertLanguageText("فارسی"), Get<Text>("FarsiFix").text);
    }
}
