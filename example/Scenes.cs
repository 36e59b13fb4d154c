using UnityEngine;

// Every scene of the player by name; each builder adds one line here.
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("Inventory", InventoryScene.Build);
		Host.RegisterScene("MenuScene", MenuSceneScene.Build);
		Host.RegisterScene("LanguageScene", LanguageSceneScene.Build);
		Host.RegisterScene(Prefabs.DataManager().GetComponent<DataManager>().LoadGameSceneName, LoadSceneScene.Build);
		Host.RegisterScene("UnityAdsShow", UnityAdsShowScene.Build);
		Host.RegisterScene("Level 01", Level01Scene.Build);
		Host.RegisterScene("HorizontalScrollSnap", HorizontalScrollSnapScene.Build);
		Host.RegisterScene("TraceShot", TraceShotScene.Build);
		// Scenes the code names that have no script here: registered empty.
		foreach (string name in new[] { "SplashScene", "LevelScene", "RateScene" })
			Host.RegisterScene(name, () => { });
	}
}
