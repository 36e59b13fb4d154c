using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The HUD and menu widgets in the player's scenes ("Level 01", MenuScene, HorizontalScrollSnap).
public class WidgetTests : MenuTestBase
{
    static GameObject Find(string name) => Host.SceneObjects().Find(g => g != null && g.name == name);
    static int Enemies => Object.FindObjectsOfType<UnitEnemy>().Length;

    static void Load(string scene)
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        Host.Wait(1);
    }

    static void Hold(float seconds)
    {
        GameObject button = Find("ButtonClearPathUnitEnemy");
        PointerInput.Press(button, Vector2.zero);
        Host.Wait(seconds);
        PointerInput.Release(button, Vector2.zero);
        Host.Frame();
    }

    // The clear-path button and its 3 s hold: real time counts (the game is paused), a shorter hold leaves the enemies
    [Fact]
    public void ClearPathButtonEmptiesThePathsAfterAThreeSecondHold()
    {
        Host.Reset();
        Load("Level 01");
        Time.timeScale = 0;
        Assert.Equal(6, Enemies);
        Hold(2.9f);
        Assert.Equal(6, Enemies);
        Hold(3f);
        Assert.Equal(0, Enemies);
        Assert.Empty(Managers.engineLevel.TargetListGround);
    }

    // The panels move on Hide/Show, the rows place themselves from the camera (size 5, 16:9),
    // the FPS label shows a number, a world point maps onto the canvas, the shop's hide resumes time
    [Fact]
    public void HudPanelsMovePlaceThemselvesAndReport()
    {
        Host.Reset();
        Load("Level 01");
        Transform right = Find("RightPanel").transform, setting = Find("SettingPanel").transform;
        float x = 5f * 16f / 9f - 3.2f;
        right.GetComponent<RightPanel>().Show(); // already shown: no move
        Assert.Equal(new Vector3(5.69f, 0, 1), right.localPosition);
        Find("RightPanel").SendMessage("Hide");
        Find("SettingPanel").SendMessage("Hide");
        Assert.True(right.localPosition == new Vector3(x, 0, -7));
        Assert.Equal(new Vector3(0, 3, -7), setting.localPosition);
        Find("RightPanel").SendMessage("Show");
        Find("SettingPanel").SendMessage("Show");
        Assert.True(right.localPosition == new Vector3(x, 0, 1));
        Assert.Equal(new Vector3(0, 3, 1), setting.localPosition);

        Assert.Equal(-8f, Find("TowerButtonsAutoResize").transform.localPosition.x, 3);
        Assert.Equal(5f * 16f / 9f - 8.5f, Find("DownMenuButtonsAutoResize").transform.localPosition.x, 3);
        Assert.Equal(1280f / 720f, Find("PanelAutoResize").GetComponent<PanelAutoResize>().scalePr, 4);
        Assert.True(float.Parse(Find("FramesPerSecond").GetComponent<Text>().text, CultureInfo.InvariantCulture) > 0);

        Vector3 corner = Camera.main.transform.position + new Vector3(5f * 16f / 9f, 5f, 10f);
        Assert.True(Find("Canvas").GetComponent<Canvas>().WorldToCanvas(corner) == new Vector2(50, 50));

        Time.timeScale = 0;
        Managers.engineLevel.isPause = true;
        Find("PanelShop").SendMessage("PanelShopHideEvent");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Managers.engineLevel.isPause);
    }

    // A state method does nothing in the state it has cached; the looks-only methods leave the cache
    [Fact]
    public void ButtonDataSkipsTheStateItIsAlreadyIn()
    {
        Host.Reset();
        Load("MenuScene");
        ButtonData b = Find("ButtonClick_Leaderboard").GetComponent<ButtonData>();
        Assert.False(b.btn.interactable); // not signed in: MenuScene disabled it
        Assert.True(b.Label1.color == Color.gray);
        b.EnableImageButton();
        b.DisableButton(); // still cached disabled: the enabled look stays
        Assert.True(b.Label1.color == Color.white);
        b.LockButton();
        Assert.True(b.isLock);
        Assert.False(b.Label1.gameObject.activeSelf);
        b.DisableButton();
        Assert.True(b.Label1.gameObject.activeSelf);
        Assert.True(b.Label1.color == Color.gray);
        b.EnableButton();
        b.btn.interactable = false;
        b.EnableButton(); // cached enabled: not touched again
        Assert.False(b.btn.interactable);
    }

    static string Drag(float dx)
    {
        GameObject go = Find("HorizontalScrollSnap");
        Vector2 from = new Vector2(500, 0), to = new Vector2(500 + dx, 0);
        PointerInput.Press(go, from);
        PointerInput.Drag(go, from, to);
        PointerInput.Release(go, to);
        Host.Wait(2);
        return Find("SelectedItem").GetComponent<Text>().text;
    }

    // Pages of 400 (content x 800, 400 … -800): any drag leaves the page, to the nearest other one,
    // except past either end
    [Fact]
    public void ScrollSnapPicksAnotherPageExceptPastTheEnds()
    {
        Host.Reset();
        Load("HorizontalScrollSnap");
        Find("HorizontalScrollSnap").GetComponent<HorizontalScrollSnap>().Init();
        Transform content = Find("ScreensContainer").transform;
        Assert.Equal("1", Drag(100)); // past page 1
        Assert.Equal(800f, content.localPosition.x, 1);
        Assert.Equal("2", Drag(-50)); // still nearest page 1
        Assert.Equal(400f, content.localPosition.x, 1);
        Assert.Equal("5", Drag(-1300));
        Assert.Equal("5", Drag(-100)); // past page 5
        Assert.Equal(-800f, content.localPosition.x, 1);
    }
}
