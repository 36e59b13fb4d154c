using UnityEngine;

// The loading scene (DataManager.LoadGameSceneName): the tip, "Loading" and percent labels, the black
// background and the LoadScene script (MinimumTimeLeftLoading as the script sets it, 3 s).
public static class LoadSceneScene
{
    public static void Build()
    {
        Transform canvas = MenuSceneScene.Canvas();
        GameObject root = new GameObject("LoadScene");
        root.SetActive(false);
        LoadScene s = root.AddComponent<LoadScene>();
        s.DataManagerPrefab = Prefabs.DataManager();
        s.labelInfo = MenuSceneScene.Label("labelInfo", canvas);
        s.labelLoading = MenuSceneScene.Label("labelLoading", canvas);
        s.labelPercent = MenuSceneScene.Label("labelPercent", canvas);
        s.ImageBlackBackground = MenuSceneScene.Black(canvas);
        root.SetActive(true);
    }
}
