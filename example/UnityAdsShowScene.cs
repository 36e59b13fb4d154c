using UnityEngine;

// The ad scene: one object with the UnityAdsShow script and the DataManager prefab.
public static class UnityAdsShowScene
{
    public static void Build()
    {
        GameObject root = new GameObject("UnityAdsShow");
        root.SetActive(false);
        root.AddComponent<UnityAdsShow>().DataManagerPrefab = Prefabs.DataManager();
        root.SetActive(true);
    }
}
