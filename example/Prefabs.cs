using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

// Shared prefabs of the player's scenes (assets: built once, rebuilt after Host.Reset destroyed them).
public static class Prefabs
{
	static GameObject dataManager;
	static AudioMixerGroup soundGroup;

	// The audio mixer asset's group that every sound but the music plays through, its volume exposed as "SoundVolume"
	public static AudioMixerGroup SoundGroup()
	{
		if (soundGroup == null) soundGroup = new AudioMixerGroup { name = "Sound", audioMixer = new AudioMixer { name = "AudioMixer" }, volumeParameter = "SoundVolume" };
		return soundGroup;
	}

	// The DataManager prefab: tag "DataManager", one TextAsset per Assets/Languages/*.xml, the music and the mixer.
	public static GameObject DataManager()
	{
		if (dataManager != null) return dataManager;
		dataManager = Host.NewPrefab("DataManager");
		dataManager.tag = "DataManager";
		global::DataManager dm = dataManager.AddComponent<global::DataManager>();
		string dir = Path.Combine(Application.dataPath, "Languages");
		string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0];
		Array.Sort(files, StringComparer.Ordinal);
		dm.xmlLanguage = Array.ConvertAll(files, TextAsset.FromFile);
		dm.AudioSourceMusic = Source("MenuMusic", 120f, true);
		dm.audioMixer = SoundGroup().audioMixer;
		return dataManager;
	}

	static AudioSource Source(string clip, float seconds, bool loop)
	{
		AudioSource source = dataManager.AddComponent<AudioSource>();
		source.clip = AudioClip.Create(clip, (int)(seconds * 44100), 2, 44100, false);
		source.loop = loop;
		return source;
	}
}
