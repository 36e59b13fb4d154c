/*
 * Gives each test its own temp folder for saved data, set in the constructor so it is in place
 * before the test calls Host.Reset, and deleted on Dispose. The helpers register the scenes, load
 * one and let it run, then find UI objects by name and drive their buttons, toggles and sliders.
 * Restart drops the kept DataManager so the next scene reads PlayerPrefs afresh. The tests check
 * that menu settings persist, that saving happens only when asked for, that the sound volume
 * reaches the level, and the language fallback.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Base of the menu, language, loading and services tests: a new user whose data lives in a temp
// folder (set before Host.Reset, which wipes the PlayerPrefs file there).
public abstract class MenuTestBase : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("security-test").FullName;
    protected MenuTestBase() { Application.persistentDataPath = dir; }
    public void Dispose() { Directory.Delete(dir, true); }

    protected static void Open(string scene, float seconds = 1f)
    {
        Scenes.RegisterAll();
        Host.RegisterScene("Level 01", () => { }); // the level itself is not under test here
        SceneManager.LoadScene(scene);
        Host.Wait(seconds);
    }

    // A restart: the kept DataManager goes, the next scene makes a new one that reads PlayerPrefs
    protected static void Restart(string scene)
    {
        // Host.Frame lets the destroy take effect before the next scene loads, so that scene does
        // not find the old DataManager by its tag.
        UnityEngine.Object.Destroy(Data.gameObject);
        Host.Frame();
        Open(scene);
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static DataManager Data { get { return GameObject.FindGameObjectWithTag("DataManager").GetComponent<DataManager>(); } }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static void Click(string name) { Get<Button>(name).onClick.Invoke(); }
    protected static void Flip(string name) { Toggle t = Get<Toggle>(name); t.isOn = !t.isOn; }
    /// <summary>
    /// Parses the JSON stored in PlayerPrefs, so tests can compare what was written with the
    /// in-memory Data.UserData.
    /// </summary>
    protected static UserData Saved { get { return JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("UserData")); } }

    protected static string Output(Action run)
    {
        TextWriter was = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { run(); } finally { Console.SetOut(was); }
        return w.ToString();
    }
}

public class MenuTests : MenuTestBase
{
    [Fact]
    public void SettingChangedInTheMenuSurvivesARestart()
    {
        Host.Reset();
        Open("MenuScene");
        Assert.Equal("START GAME", Get<Text>("label_StartGame").text);
        Flip("CheckBox_EnableSmoke");
        Get<Slider>("SliderMusic").value = 0.3f;
        Click("ButtonClick_ExitGame");
        Host.Wait(1);
        Assert.True(Host.isQuit);

        // Cleared so the quit flag does not carry over into the restarted menu.
        Host.isQuit = false;
        Restart("MenuScene");
        Assert.False(Get<Toggle>("CheckBox_EnableSmoke").isOn);
        Assert.Equal(0.3f, Get<Slider>("SliderMusic").value);
    }

    [Fact]
    public void ToggleEventsWhileTheMenuLoadsAreIgnored()
    {
        Host.Reset();
        Open("MenuScene");
        Assert.False(Get<Toggle>("CheckBox_MaxScale").isOn); // the scene holds it on, the menu set the new user's value
        Assert.False(Data.ModifyUserData);
        Assert.False(Data.UserData.MaxScale);

        Flip("CheckBox_MaxScale");
        Assert.True(Data.UserData.MaxScale);
        Assert.True(Data.ModifyUserData);
    }

    [Fact]
    public void UserDataIsWrittenOnlyWhenModifiedOrForced()
    {
        Host.Reset();
        Open("MenuScene");
        // A new user with nothing changed: starting the level writes no UserData key.
        Click("ButtonClick_StartLevelScene");
        Assert.False(PlayerPrefs.HasKey("UserData"));

        Flip("CheckBox_DamageLog");
        Click("ButtonClick_StartLevelScene");
        Assert.True(Saved.DamageLog);
        Assert.False(Data.ModifyUserData);

        // Setting the field directly does not mark the data modified, so an ordinary save skips
        // it; only the forced save writes the change.
        Data.UserData.DamageLog = false;
        Click("ButtonClick_StartLevelScene");
        Assert.True(Saved.DamageLog);
        Data.SaveUserData(true);
        Assert.False(Saved.DamageLog);
    }

    // The Sound slider's volume reaches the level's sounds through the mixer; the music keeps its own
    [Fact]
    public void SoundVolumeSetInTheMenuReachesTheLevelsSoundsNotTheMusic()
    {
        Host.Reset();
        Open("MenuScene");
        Get<Slider>("SliderSound").value = 0.3f;
        Scenes.RegisterAll(); // the level itself
        SceneManager.LoadScene("Level 01");
        AudioSource launch = null;
        // Runs up to 600 frames until any weapon's fire sound is playing.
        for (int i = 0; i < 600 && launch == null; i++, Host.Frame())
            foreach (Weapon w in UnityEngine.Object.FindObjectsOfType<Weapon>())
                if (w.sndFXFire.isPlaying) launch = w.sndFXFire;
        // heardVolume is the source volume times the mixer group's 10^(dB/20), so 0.3 shows that
        // the slider reached the group.
        Assert.Equal(0.3f, launch.heardVolume, 4);
        Assert.Equal(1f, Data.AudioSourceMusic.heardVolume);
    }

    [Fact]
    public void UnknownLanguageFallsBackToEnglish()
    {
        Host.Reset();
        // Stored before the menu opens, so the menu reads this value at startup.
        PlayerPrefs.SetString("LanguageSelected", "Klingon");
        Open("MenuScene");
        Assert.Equal("START GAME", Get<Text>("label_StartGame").text);
    }
}
