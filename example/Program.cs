using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// The player: builds the named scene, runs frames and reads typed commands from stdin.
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		string scene = "MenuScene", texture = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--texture" && i + 1 < args.Length) texture = Path.GetFullPath(args[++i]);
			else if (!args[i].StartsWith("--")) scene = args[i];
		string root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
		if (root != null)
		{
			Application.dataPath = Path.Combine(root, "Assets");
			Directory.SetCurrentDirectory(root); // the editor runs in the project folder
		}
		Scenes.RegisterAll();
		if (!Host.IsSceneRegistered(scene))
		{
			if (ComponentScene.Find(scene) == null) { Console.WriteLine("[Error] no scene or component named " + scene); return 1; }
			Host.RegisterScene(scene, () => ComponentScene.Build(scene, texture));
		}
		SceneManager.LoadScene(scene);
		Host.Frame();
		string line;
		while (!Host.isQuit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("[Error] " + line + ": " + (e.InnerException ?? e).Message); }
			if (!Host.isQuit) Host.Frame();
		}
		if (!Host.isQuit) Application.Quit(); // closing the player, as Unity does
		return 0;
	}

	static string FindRoot(string dir)
	{
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
		return null;
	}

	static GameObject Find(string name)
	{
		var all = Host.SceneObjects().Where(o => o != null && o.name == name);
		GameObject go = all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
		if (go == null) throw new Exception("no object named " + name);
		return go;
	}

	static float F(string s) { return float.Parse(s, Inv); }

	static void Run(string[] w)
	{
		int n = Array.IndexOf(new[] { "show", "wait", "key", "click", "slide", "call", "press", "release", "drop" }, w[0]);
		if (n < 0) throw new Exception("unknown command");
		if (w.Length < new[] { 1, 2, 2, 2, 3, 3, 4, 4, 4 }[n]) throw new Exception("missing argument");
		GameObject go = n < 3 ? null : Find(w[1]);
		switch (w[0])
		{
			case "wait": Host.Wait(F(w[1])); break;
			case "click": // press, a frame, release: Button's onClick if interactable, Toggle's flip, other handlers
				Pointer(go, "press", Center(go)); Host.Frame(); Pointer(go, "release", Center(go)); break;
			case "slide": go.GetComponent<Slider>().value = F(w[2]); break;
			case "key":
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Host.KeyDown(k); Host.Frame(); Host.KeyUp(k); break;
			case "press": case "release": case "drop": Pointer(go, w[0], new Vector2(F(w[2]), F(w[3]))); break;
			case "call": Call(go, w[2], w.Length > 3 ? w[3] : null); break;
			default: Show(); break;
		}
	}

	static Vector2 Center(GameObject go)
	{
		Vector3 p = go.transform.position;
		return new Vector2(p.x, p.y);
	}

	static Vector2 pressed;

	// A release past Unity's drag threshold (10 px) from the press drags there first, if something drags
	static bool Drags(GameObject go, Vector2 pos)
	{
		for (Transform t = go.transform; t != null && Vector2.Distance(pos, pressed) > 10; t = t.parent)
			if (t.GetComponent<IDragHandler>() != null) return true;
		return false;
	}

	static void Pointer(GameObject go, string kind, Vector2 pos)
	{
		Input.mousePosition = new Vector3(pos.x, pos.y, 0);
		if (kind == "press") { pressed = pos; Host.MouseButton(0, true); PointerInput.Press(go, pos); }
		else if (kind == "release") { if (Drags(go, pos)) PointerInput.Drag(go, pressed, pos); Host.MouseButton(0, false); PointerInput.Release(go, pos); }
		else { Host.MouseButton(0, false); PointerInput.Drop(go, pos); }
	}

	static void Call(GameObject go, string method, string arg)
	{
		int n = arg == null ? 0 : 1;
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == n);
			if (m == null) continue;
			object[] a = n == 0 ? new object[0] : new[] { Arg(m.GetParameters()[0].ParameterType, arg) };
			object r = m.Invoke(c, a);
			if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			return;
		}
		throw new Exception("no method " + method + " on " + go.name);
	}

	static object Arg(Type t, string s)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		return Convert.ChangeType(s, t, Inv);
	}

	static void Show()
	{
		foreach (GameObject o in Host.SceneObjects())
		{
			if (o == null || !o.activeInHierarchy) continue;
			Text text = o.GetComponent<Text>();
			Toggle tg = o.GetComponent<Toggle>();
			Slider sl = o.GetComponent<Slider>();
			Component enemy = o.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == "UnitEnemy");
			Component item = o.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == "ItemInventory");
			if (text != null) Console.WriteLine(o.name + ": \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
			else if (tg != null) Console.WriteLine(o.name + ": " + (tg.isOn ? "on" : "off"));
			else if (sl != null) Console.WriteLine(o.name + ": " + sl.value.ToString("F2", Inv));
			else if (item != null) Console.WriteLine(o.name + ": " + Member(item, "SlotName") + " cell " + Member(item, "IndexX") + "," + Member(item, "IndexY"));
			else if (enemy != null) Console.WriteLine(o.name + ": health " + Convert.ToSingle(Member(enemy, "HealthCurrent")).ToString("0.0##", Inv));
			else if (o.transform.parent != null && o.transform.parent.GetComponent<Camera>() != null) Console.WriteLine(o.name + ": at " + o.transform.localPosition); // HUD on the camera
			if (o == ComponentScene.Root) // a lone component: its inspector numbers
				foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>())
				{
					var v = mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
						.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string))
						.Select(f => f.Name + " " + Convert.ToString(f.GetValue(mb), Inv));
					if (v.Any()) Console.WriteLine(o.name + ": " + string.Join(", ", v));
				}
		}
	}

	static object Member(object o, string name)
	{
		Type t = o.GetType();
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(name, all);
		return f != null ? f.GetValue(o) : t.GetProperty(name, all).GetValue(o);
	}
}
