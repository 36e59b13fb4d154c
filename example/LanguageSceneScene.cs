using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The LanguageScene scene: a toggle in the group for each language file (named as the file), the
// Arabic and Farsi toggles whose labels ArabFix and FarsiFix need the right-to-left fix (no file ships
// for them), the OK and Clear buttons, the black background and the LanguageScene script.
public static class LanguageSceneScene
{
    public static void Build()
    {
        Transform canvas = MenuSceneScene.Canvas();
        GameObject root = new GameObject("LanguageScene");
        root.SetActive(false);
        LanguageScene s = root.AddComponent<LanguageScene>();
        s.DataManagerPrefab = Prefabs.DataManager();
        s.Language_Group = MenuSceneScene.Ui("Language_Group", canvas).AddComponent<ToggleGroup>();
        s.Language_Group.allowSwitchOff = true;
        List<Toggle> toggles = new List<Toggle>();
        foreach (TextAsset lang in s.DataManagerPrefab.GetComponent<DataManager>().xmlLanguage)
            MenuSceneScene.Label("Label", Lang(s, toggles, lang.name), lang.name);
        s.ArabFix = MenuSceneScene.Label("ArabFix", Lang(s, toggles, "Arabic"), "العربية");
        s.FarsiFix = MenuSceneScene.Label("FarsiFix", Lang(s, toggles, "Farsi"), "فارسی");
        s.ToggleList = toggles.ToArray();
        s.btnOK = MenuSceneScene.Btn("ButtonClick_OK", canvas, s.ButtonClick_OK);
        MenuSceneScene.Btn("ButtonClick_Clear", canvas, s.ButtonClick_Clear);
        s.ImageBlackBackground = MenuSceneScene.Black(canvas);
        root.SetActive(true);
    }

    static Toggle Lang(LanguageScene s, List<Toggle> toggles, string name)
    {
        Toggle t = MenuSceneScene.Ui(name, s.Language_Group.transform).AddComponent<Toggle>();
        t.isOn = false;
        t.group = s.Language_Group;
        toggles.Add(t);
        return t;
    }
}
