using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using StbImageSharp;

// A script dropped on an empty object and Play pressed: one object carrying the component,
// its unset component fields (and empty component lists) filled with child objects, its Texture2D
// fields read from a PNG, Material fields a plain material, AudioSource fields a clip; a script with OnPostRender sits on a camera.
public static class ComponentScene
{
	public static GameObject Root;

	public static Type Find(string className)
	{
		return typeof(IGameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t));
	}

	public static GameObject Build(string className, string texturePath)
	{
		Type type = Find(className);
		if (type == null) return null;
		Root = typeof(UnityEngine.EventSystems.IEventSystemHandler).IsAssignableFrom(type) ? new GameObject(className, typeof(RectTransform)) : new GameObject(className); // a UI script sits on a UI object
		Root.SetActive(false); // fields are set before Awake, as the scene file would hold them
		if (type.GetMethod("OnPostRender", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
			Root.AddComponent<Camera>(); // a script drawn after the camera renders sits on a camera
		Component c = Root.AddComponent(type);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			if (f.GetValue(c) as UnityEngine.Object != null) continue;
			if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
			{
				GameObject child = new GameObject(f.Name);
				child.transform.SetParent(Root.transform);
				f.SetValue(c, f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType));
				if (f.GetValue(c) is AudioSource au) // a sound: a one-second clip named after the field, through the game's sound group
				{
					au.clip = AudioClip.Create(f.Name, 44100, 1, 44100, false);
					au.outputAudioMixerGroup = Prefabs.SoundGroup();
				}
			}
			else if (f.FieldType == typeof(Texture2D) && texturePath != null)
				f.SetValue(c, LoadTexture(texturePath));
			else if (f.FieldType == typeof(Material))
				f.SetValue(c, new Material(Shader.Find("Sprites/Default")));
			else if (f.FieldType.IsArray && typeof(Component).IsAssignableFrom(f.FieldType.GetElementType()) && f.FieldType != typeof(Transform[]) && !f.FieldType.GetElementType().IsAbstract && (f.GetValue(c) as Array)?.Length == 0)
			{ // an empty list of components: one child element
				GameObject child = new GameObject(f.Name);
				child.transform.SetParent(Root.transform);
				Array a = Array.CreateInstance(f.FieldType.GetElementType(), 1);
				a.SetValue(child.AddComponent(f.FieldType.GetElementType()), 0);
				f.SetValue(c, a);
			}
			else if (f.IsPublic && f.GetValue(c) == null && typeof(Delegate).IsAssignableFrom(f.FieldType) && f.FieldType.GetMethod("Invoke").ReturnType == typeof(void))
			{ // a hook other code would set: its calls are printed
				ParameterExpression[] ps = f.FieldType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
				Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
				f.SetValue(c, Expression.Lambda(f.FieldType, Expression.Call(typeof(ComponentScene).GetMethod("Report"), Expression.Constant(className + "." + f.Name), args), ps).Compile());
			}
		}
		foreach (Renderer r in Root.GetComponents<Renderer>()) // added in the editor, a renderer gets the default material
			if (r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		Root.SetActive(true);
		return Root;
	}

	public static void Report(string hook, object[] args) { Console.WriteLine("[Event] " + hook + "(" + string.Join(", ", args) + ")"); }

	public static Texture2D LoadTexture(string path)
	{
		ImageResult img = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha);
		int w = img.Width, h = img.Height;
		Color[] pixels = new Color[w * h];
		for (int y = 0; y < h; y++) // GetPixels starts from the bottom row, the PNG from the top
			for (int x = 0; x < w; x++)
			{
				int i = ((h - 1 - y) * w + x) * 4;
				pixels[y * w + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
			}
		Texture2D tex = new Texture2D(w, h);
		tex.name = Path.GetFileNameWithoutExtension(path);
		tex.SetPixels(pixels);
		tex.Apply();
		return tex;
	}
}
