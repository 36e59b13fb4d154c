/*
 * Runs the player: Main takes a scene name and optional texture path from its arguments, points
 * Application.dataPath at the nearest folder holding Assets, registers the scenes, loads the
 * chosen one and runs a frame. It then reads stdin, where Run turns each line into input events,
 * reflection calls or member writes, followed by one frame until the player quits. Show and
 * Visible print the scene's visible state, with Val keeping numbers the same across machines.
 */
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
	/// <summary>
	/// Every number parsed or printed uses the invariant culture, so "0.5" reads the same whatever
	/// the machine's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		// Defaults to MenuScene; any argument not starting with "--" replaces the scene, the last
		// one winning. For "Inventory --texture a.png" the scene is Inventory and the texture the
		// full path of a.png.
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
		// A name no registered scene claims is looked up as a non-abstract MonoBehaviour class and
		// registered as a scene building only that component; if neither exists Main prints an
		// error and returns 1.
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
			// Splitting with null separators splits on any whitespace, and empty entries are
			// dropped, so blank lines are skipped.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			// A method reached by reflection throws its error wrapped in another exception, so the
			// inner message is printed when there is one; the loop carries on after any error.
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("[Error] " + line + ": " + (e.InnerException ?? e).Message); }
			// A frame follows every command, failed or not, unless the command quit the player.
			if (!Host.isQuit) Host.Frame();
		}
		if (!Host.isQuit) Application.Quit(); // closing the player, as Unity does
		return 0;
	}

	static string FindRoot(string dir)
	{
		// Walks up from dir to the filesystem root and returns the first folder containing Assets,
		// or null.
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
		return null;
	}

	static GameObject Find(string name)
	{
		var all = Host.SceneObjects().Where(o => o != null && o.name == name);
		// An active object wins over an inactive one of the same name; otherwise the first match
		// is used.
		GameObject go = all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
		if (go == null) throw new Exception("no object named " + name);
		return go;
	}

	static float F(string s) { return float.Parse(s, Inv); }

	static void Run(string[] w)
	{
		// n indexes both arrays: each command's minimum word count sits at the same position, so
		// "move" (index 3) needs 3 words, the command plus x and y.
		int n = Array.IndexOf(new[] { "show", "wait", "key", "move", "click", "slide", "call", "press", "release", "drop", "set" }, w[0]);
		if (n < 0) throw new Exception("unknown command");
		if (w.Length < new[] { 1, 2, 2, 3, 2, 3, 3, 4, 4, 4, 4 }[n]) throw new Exception("missing argument");
		// From click onward the second word names an object; show, wait, key and move take none.
		GameObject go = n < 4 ? null : Find(w[1]);
		switch (w[0])
		{
			case "wait": Host.Wait(F(w[1])); break;
			case "move": Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0); break; // the mouse moves, its buttons stay as they are
			case "click": // press, a frame, release: Button's onClick if interactable, Toggle's flip, other handlers
				Pointer(go, "press", Center(go)); Host.Frame(); Pointer(go, "release", Center(go)); break;
			case "slide": go.GetComponent<Slider>().value = F(w[2]); break;
			case "key":
				// Case is ignored, so "space" parses as KeyCode.Space; the key is held for one
				// frame.
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Host.KeyDown(k); Host.Frame(); Host.KeyUp(k); break;
			case "press": case "release": case "drop": Pointer(go, w[0], new Vector2(F(w[2]), F(w[3]))); break;
			case "call": Call(go, w[2], w.Skip(3).ToArray()); break;
			case "set": Set(go, w[2], w[3]); break;
			default: Show(); break;
		}
	}

	static Vector2 Center(GameObject go)
	{
		Vector3 p = go.transform.position;
		return new Vector2(p.x, p.y);
	}

	/// <summary>
	/// The position of the last press, read by the release that follows it to decide on a drag.
	/// </summary>
	static Vector2 pressed;

	// A release past Unity's drag threshold (10 px) from the press drags there first, if something drags
	static bool Drags(GameObject go, Vector2 pos)
	{
		// The distance test sits in the loop condition, so a release within 10 px walks no
		// parents; otherwise the released object and its ancestors are checked for an
		// IDragHandler. A press at (0,0) and release at (6,8) are exactly 10 apart and do not
		// drag.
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

	// The first overload of that name whose parameters take the arguments
	static void Call(GameObject go, string method, string[] args)
	{
		// Components are searched in order, and their methods, public or not, filtered by name and
		// argument count.
		foreach (Component c in go.GetComponents<Component>())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method && x.GetParameters().Length == args.Length))
			{
				object[] a;
				// If any argument fails to convert for this overload, the next candidate is tried
				// instead of failing the command.
				try { a = m.GetParameters().Select((p, i) => Arg(p.ParameterType, args[i])).ToArray(); }
				catch { continue; }
				object r = m.Invoke(c, a);
				// A returned IEnumerator runs as a coroutine on that component; any other non-void
				// result is printed after "= ".
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				else if (m.ReturnType != typeof(void)) Console.WriteLine("= " + Val(r));
				return;
			}
		throw new Exception("no method " + method + " on " + go.name + " taking " + string.Join(" ", args));
	}

	// As the inspector in play mode: a public field or property of the first component that has it
	static void Set(GameObject go, string member, string value)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(member);
			PropertyInfo p = c.GetType().GetProperty(member);
			if (f != null) { f.SetValue(c, Arg(f.FieldType, value)); return; }
			// A property without a setter is passed over and the search moves to the next
			// component.
			if (p != null && p.CanWrite) { p.SetValue(c, Arg(p.PropertyType, value)); return; }
		}
		throw new Exception("no member " + member + " on " + go.name);
	}

	// A number, word or true/false; "x,y[,z]" a vector, "r,g,b[,a]" a colour; an object's name its component, none no object; a word a one-second clip (no sound files here)
	static object Arg(Type t, string s)
	{
		// "none" clears only object-typed members; for a string parameter it stays the word.
		if (s == "none" && typeof(UnityEngine.Object).IsAssignableFrom(t)) return null;
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		// A missing z becomes 0, so "1,2" given for a Vector3 is (1, 2, 0).
		if (t == typeof(Vector3) || t == typeof(Vector2)) { float[] v = s.Split(',').Select(F).ToArray(); return t == typeof(Vector2) ? new Vector2(v[0], v[1]) : (object)new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
		if (t == typeof(Color)) { float[] c = s.Split(',').Select(F).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1); }
		if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t) ?? throw new Exception("no " + t.Name + " on " + s);
		if (t == typeof(AudioClip)) return AudioClip.Create(s, 44100, 1, 44100, false);
		return Convert.ChangeType(s, t, Inv);
	}

	static void Show()
	{
		Console.WriteLine("frame cap " + Application.targetFrameRate + ", time scale " + Val(Time.timeScale));
		foreach (GameObject o in Host.SceneObjects())
		{
			// Only objects active in the hierarchy are listed; destroyed ones compare equal to
			// null and are skipped.
			if (o == null || !o.activeInHierarchy) continue;
			Text text = o.GetComponent<Text>();
			Toggle tg = o.GetComponent<Toggle>();
			Slider sl = o.GetComponent<Slider>();
			UnitEnemy enemy = o.GetComponent<UnitEnemy>();
			ItemInventory item = o.GetComponent<ItemInventory>();
			Shadow[] shadows = o.GetComponents<Shadow>();
			// Line breaks in text are escaped so each object stays on one line; a colour is
			// printed only when the drawn colour is not white, and "(no shadow)" only when every
			// Shadow is disabled.
			if (text != null) Console.WriteLine(o.name + ": \"" + (text.text ?? "").Replace("\n", "\\n").Replace("\r", "\\r") + "\""
				+ (Drawn(text) != Color.white ? ", color " + Drawn(text) : "") + (shadows.Length > 0 && shadows.All(x => !x.enabled) ? " (no shadow)" : ""));
			else if (tg != null) Console.WriteLine(o.name + ": " + (tg.isOn ? "on" : "off"));
			else if (sl != null) Console.WriteLine(o.name + ": " + sl.value.ToString("F2", Inv));
			else if (item != null) Console.WriteLine(o.name + ": " + item.SlotName + " cell " + item.IndexX + "," + item.IndexY);
			else if (enemy != null) Console.WriteLine(o.name + ": health " + enemy.HealthCurrent.ToString("0.0##", Inv)
				+ (Camera.main != null ? " at screen " + Screen(o.transform.position) : "")); // where to aim a strike
			else if (o.transform.parent != null && o.transform.parent.GetComponent<Camera>() != null) Console.WriteLine(o.name + ": at " + o.transform.localPosition); // HUD on the camera
			else Visible(o);
			// The lone component's root, set by ComponentScene or a scene builder, also gets its
			// inspector numbers after the usual line.
			if (o == ComponentScene.Root) // a lone component: its transform and inspector numbers, vectors and arrays
			{
				if (o.GetComponent<Camera>() == null) Console.WriteLine(o.name + ": at " + Val(o.transform.position) + ", rotation " + Val(o.transform.eulerAngles));
				foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>())
				{
					var v = mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
						.Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType == typeof(Vector2) || f.FieldType == typeof(Vector3) || f.FieldType.IsArray)
						.Select(f => f.Name + " " + Val(f.GetValue(mb)));
					if (v.Any()) Console.WriteLine(o.name + ": " + string.Join(", ", v));
				}
			}
		}
	}

	// What the renderer, the speakers and the animation would show: one line, its parts joined
	static void Visible(GameObject o)
	{
		var s = new System.Collections.Generic.List<string>();
		Camera cam = o.GetComponent<Camera>();
		if (cam != null) s.Add("camera at " + Val(o.transform.position) + ", size " + Val(cam.orthographicSize) + ", rotation " + Val(o.transform.eulerAngles));
		LineRenderer line = o.GetComponent<LineRenderer>();
		if (line != null) s.Add("line " + line.positionCount + " points" + (line.positionCount > 0 ? " " + Val(line.GetPosition(0)) + " .. " + Val(line.GetPosition(line.positionCount - 1)) : "") + (line.enabled ? ", on" : ", off"));
		ParticleSystem ps = o.GetComponent<ParticleSystem>();
		if (ps != null) s.Add("particles " + (ps.isPlaying ? "playing" : "stopped") + ", size " + Val(ps.startSize) + ", life " + Val(ps.startLifetime) + ", color " + ps.startColor);
		Image img = o.GetComponent<Image>();
		if (img != null && Drawn(img) != Color.white) s.Add("image " + Drawn(img));
		if (o.transform.localScale != Vector3.one) s.Add("scale " + Val(o.transform.localScale));
		Animator at = o.GetComponent<Animator>();
		if (at != null && at.lastTrigger != null) s.Add("trigger " + at.lastTrigger);
		AudioSource au = o.GetComponent<AudioSource>();
		if (au != null && au.isPlaying) s.Add("sound " + au.clip.name + " at " + Val(o.transform.position) + ", volume " + Val(au.heardVolume));
		Animation an = o.GetComponent<Animation>();
		if (an != null) s.Add("animation " + (an.isPlaying ? "playing" : "stopped"));
		SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
		if (sr != null && sr.color != Color.white) s.Add("sprite " + sr.color);
		MeshRenderer mr = o.GetComponent<MeshRenderer>();
		if (mr != null && mr.sharedMaterial != null) s.Add("mesh " + mr.sharedMaterial.GetColor("_Color"));
		if (s.Count > 0) Console.WriteLine((o.transform.parent != null ? o.transform.parent.name + "/" : "") + o.name + ": " + string.Join("; ", s));
	}

	// A UI graphic as drawn: its color times the tint CrossFadeColor tweens
	static Color Drawn(Graphic g) => g.color * g.canvasRenderer.GetColor();

	static string Val(object v)
	{
		// Rounding to 6 places and then adding 0f turns -0 into 0: -0.0000001 rounds to -0 and
		// prints as 0.
		if (v is float f) return ((float)Math.Round(f, 6) + 0f).ToString("G6", Inv); // no -0 or float dust
		if (v is Vector2 v2) return "(" + Val(v2.x) + ", " + Val(v2.y) + ")";
		if (v is Vector3 v3) return "(" + Val(v3.x) + ", " + Val(v3.y) + ", " + Val(v3.z) + ")";
		// An empty array prints [], a single element [x], and a longer one its length and ends,
		// such as [5: a .. e].
		if (v is Array a) return "[" + (a.Length < 2 ? string.Join("", a.Cast<object>().Select(Val)) : a.Length + ": " + Val(a.GetValue(0)) + " .. " + Val(a.GetValue(a.Length - 1))) + "]";
		return v is UnityEngine.Object u ? (u == null ? "none" : u.name) : Convert.ToString(v, Inv);
	}

	static string Screen(Vector3 world)
	{
		// Converts a world point through the main camera and rounds it to whole pixels, the
		// numbers a press command takes.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}
}
