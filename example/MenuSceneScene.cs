/*
 * Builds the main menu on an inactive root, storing its labels and controls in MenuScene's fields
 * and hooking each control to a handler. The Options and Graphics buttons and both Back buttons
 * also fire animator triggers, so panel switching runs through the Animator that parents all three
 * panels. The public helpers Canvas, Ui, Label, Btn and Black are shared with the other scene
 * builders, while Tog and Sld stay private to this menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// The MenuScene scene: the root menu, the Options and Graphics panels under the animator, the black
// background and the MenuScene script with its references. Each button, toggle and slider calls the
// handler the scene names. The helpers below build the other menu-like scenes too.
public static class MenuSceneScene
{
    public static void Build()
    {
        Transform canvas = Canvas();
        GameObject root = new GameObject("MenuScene");
        root.SetActive(false); // references are set before the script wakes, as the scene file holds them
        MenuScene m = root.AddComponent<MenuScene>();
        m.DataManagerPrefab = Prefabs.DataManager();
        // PanelMenu, PanelOptions and PanelGraphics all sit under this object, so its triggers can
        // move between them.
        m.animator = Ui("animator", canvas).AddComponent<Animator>();
        Transform main = Ui("PanelMenu", m.animator.transform).transform;
        Transform opt = Ui("PanelOptions", m.animator.transform).transform;
        Transform gfx = Ui("PanelGraphics", m.animator.transform).transform;
        m.RingTransform = Ui("RingTransform", main).transform;
        m.RingTransform.gameObject.AddComponent<Image>();
        // A plain object outside the canvas, holding a clip and routed through the shared sound
        // group.
        m.AudioSourceButtonUI = new GameObject("AudioSourceButtonUI").AddComponent<AudioSource>();
        m.AudioSourceButtonUI.clip = AudioClip.Create("ButtonClick", 4410, 1, 44100, false); // blank 0.1 s click
        m.AudioSourceButtonUI.outputAudioMixerGroup = Prefabs.SoundGroup();

        // Root menu
        m.label_StartGame = Label("label_StartGame", Btn("ButtonClick_StartLevelScene", main, m.ButtonClick_StartLevelScene));
        // The handler is added before the trigger listener, so onClick calls ButtonClick_Options
        // first and then sets Press_Options.
        Button b = Btn("ButtonClick_Options", main, m.ButtonClick_Options);
        b.onClick.AddListener(() => m.animator.SetTrigger("Press_Options"));
        m.label_Options = Label("label_Options", b);
        b = Btn("ButtonClick_Graphics", main, m.ButtonClick_Graphics);
        b.onClick.AddListener(() => m.animator.SetTrigger("Press_Graphics"));
        m.label_Graphics = Label("label_Graphics", b);
        m.label_MoreGames = Label("label_MoreGames", Btn("ButtonClick_MoreGames", main, m.ButtonClick_MoreGames));
        m.label_Rate = Label("label_Rate", Btn("ButtonClick_StartRateScene", main, m.ButtonClick_StartRateScene));
        m.label_Exit = Label("label_Exit", Btn("ButtonClick_ExitGame", main, m.ButtonClick_ExitGame));
        b = Btn("ButtonClick_Leaderboard", main, m.ButtonClick_Leaderboard);
        // ButtonData is given the button and its label; Label1 and label_Leaderboard are the same
        // Text, with half grey as its disabled colour.
        m.btnLeaderboard = b.gameObject.AddComponent<ButtonData>();
        m.btnLeaderboard.btn = b;
        m.btnLeaderboard.Label1 = m.label_Leaderboard = Label("label_Leaderboard", b);
        m.btnLeaderboard.Label1ColorDisable = new Color(0.5f, 0.5f, 0.5f);

        // Options
        m.label_Sound = Label("label_Sound", m.SliderSound = Sld("SliderSound", opt, m.ButtonSoundVolume));
        m.label_Music = Label("label_Music", m.SliderMusic = Sld("SliderMusic", opt, m.ButtonMusicVolume));
        m.label_Language = Label("label_Language", Btn("ButtonClick_Language", opt, m.ButtonClick_Language));
        // btnShake and btnPlayGameService are bare containers; each check box is their child, so
        // deactivating a container hides its check box.
        m.btnShake = Ui("btnShake", opt);
        m.label_Shake = Label("label_Shake", m.CheckBox_Shake = Tog("CheckBox_Shake", m.btnShake.transform, m.ButtonClick_EnableShake));
        m.btnPlayGameService = Ui("btnPlayGameService", opt);
        m.label_PlayGameService = Label("label_PlayGameService", m.CheckBox_PlayGameService = Tog("CheckBox_PlayGameService", m.btnPlayGameService.transform, m.ButtonClick_PlayGameService));
        // Here MenuScene keeps the button's GameObject, and the label is placed under it by
        // transform.
        m.btnRemoveAds = Btn("ButtonClick_RemoveAds", opt, m.ButtonClick_RemoveAds).gameObject;
        m.label_Ads = Label("label_Ads", m.btnRemoveAds.transform);
        m.btnRestorePurchase = Btn("ButtonClick_RestorePurchases", opt, m.ButtonClick_RestorePurchases).gameObject;
        m.label_RestorePurchases = Label("label_RestorePurchases", m.btnRestorePurchase.transform);
        // The Back buttons call no MenuScene method; their only listener sets the animator
        // trigger.
        m.label_Back1 = Label("label_Back1", Btn("Press_Options_Back", opt, () => m.animator.SetTrigger("Press_Options_Back")));

        // Graphics
        m.label_MaxScale = Label("label_MaxScale", m.CheckBox_MaxScale = Tog("CheckBox_MaxScale", gfx, m.ButtonClick_MaxScale));
        m.label_Damage = Label("label_Damage", m.CheckBox_DamageLog = Tog("CheckBox_DamageLog", gfx, m.ButtonClick_DamageLog));
        // The FPS check box is the only one in Graphics made without a label.
        m.CheckBox_FPS = Tog("CheckBox_FPS", gfx, m.ButtonClick_DisplayFPS);
        m.label_EnableCanvasAnimate = Label("label_EnableCanvasAnimate", m.CheckBox_EnableCanvasAnimate = Tog("CheckBox_EnableCanvasAnimate", gfx, m.ButtonClick_EnableCanvasAnimate));
        m.label_EnableExplosion = Label("label_EnableExplosion", m.CheckBox_EnableExplosion = Tog("CheckBox_EnableExplosion", gfx, m.ButtonClick_EnableExplosion));
        m.label_EnableSmoke = Label("label_EnableSmoke", m.CheckBox_EnableSmoke = Tog("CheckBox_EnableSmoke", gfx, m.ButtonClick_EnableSmoke));
        m.label_EnableLeaves = Label("label_EnableLeaves", m.CheckBox_EnableLeaves = Tog("CheckBox_EnableLeaves", gfx, m.ButtonClick_EnableLeaves));
        m.label_EnableWater = Label("label_EnableWater", m.CheckBox_EnableWater = Tog("CheckBox_EnableWater", gfx, m.ButtonClick_EnableWater));
        m.label_Enable60FPS = Label("label_Enable60FPS", m.CheckBox_Enable60FPS = Tog("CheckBox_Enable60FPS", gfx, m.ButtonClick_Enable60FPS));
        m.label_NearestPath = Label("label_NearestPath", m.CheckBox_NearestPath = Tog("CheckBox_NearestPath", gfx, m.ButtonClick_NearestPath));
        m.label_FontShadow = Label("label_FontShadow", m.CheckBox_FontShadow = Tog("CheckBox_FontShadow", gfx, m.ButtonClick_FontShadow));
        m.label_TreesAlpha = Label("label_TreesAlpha", m.SliderTreesAlpha = Sld("SliderTreesAlpha", gfx, m.ButtonTreesAlpha));
        m.label_Back2 = Label("label_Back2", Btn("Press_Graphics_Back", gfx, () => m.animator.SetTrigger("Press_Graphics_Back")));

        // Created after every panel, so it is the canvas's last child.
        m.ImageBlackBackground = Black(canvas);
        root.SetActive(true);
    }

    /// <summary>
    /// Each call makes a new canvas; nothing here reuses an existing one.
    /// </summary>
    public static Transform Canvas()
    {
        return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        // Passing false to SetParent keeps the new RectTransform's local values instead of
        // adjusting them to hold its world position.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    // A label of the menu: Text with a shadow and an outline (two Shadow components)
    public static Text Label(string name, Component parent, string text = "")
    {
        // Takes any component as the parent so a Button, Toggle or Slider can be passed directly;
        // the label becomes a child of its GameObject.
        GameObject go = Ui(name, parent.transform);
        go.AddComponent<Shadow>();
        go.AddComponent<Shadow>();
        Text t = go.AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction handler)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // handler is the first onClick listener; listeners callers add afterwards run after it.
        b.onClick.AddListener(handler);
        return b;
    }

    // A check box as the UI menu creates it (on); the handler is a no-argument call, as the scene wires it
    static Toggle Tog(string name, Transform parent, UnityAction handler)
    {
        Toggle t = Ui(name, parent).AddComponent<Toggle>();
        // isOn is set before the listener is added, so building the toggle does not call its
        // handler; after that the handler runs on every change and the bool is dropped.
        t.isOn = true;
        t.onValueChanged.AddListener(v => handler());
        return t;
    }

    static Slider Sld(string name, Transform parent, UnityAction handler)
    {
        Slider s = Ui(name, parent).AddComponent<Slider>();
        // As in Tog, the start value of 1 is set before the listener, and the slider value is not
        // passed on.
        s.value = 1f;
        s.onValueChanged.AddListener(v => handler());
        return s;
    }

    // The full-screen black Image the scripts fade, drawn last, opaque until the scene fades it in
    public static Image Black(Transform canvas)
    {
        Image img = Ui("ImageBlackBackground", canvas).AddComponent<Image>();
        img.color = Color.black;
        return img;
    }
}
