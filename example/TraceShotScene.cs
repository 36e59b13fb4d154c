using UnityEngine;

// "TraceShot": a shot where the game keeps one, two levels under the level engine (its Start looks
// there), flying from its centre (0, 0) to a target 500 units off. Shown as the lone component.
public static class TraceShotScene
{
	public static void Build()
	{
		GameObject level = new GameObject("EngineLevel") { tag = "EngineLevel" };
		level.AddComponent<EngineLevel>();
		GameObject shots = new GameObject("Shots");
		shots.transform.SetParent(level.transform, false);
		GameObject go = ComponentScene.Root = new GameObject("TraceShot");
		go.transform.SetParent(shots.transform, false);
		go.AddComponent<TraceShot>().TargetCoordinateFloat = new Vector2(400, 300);
	}
}
