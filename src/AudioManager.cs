/*
 * Plays a clip by creating a temporary game object with its own AudioSource, either parented to an
 * emitter transform or left at a fixed world point. The shorter overloads pass volume 1 and pitch
 * 1 to the four-argument versions. Those return the source so callers can adjust it while it
 * plays.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource Play(AudioClip clip, Transform emitter)
	{
		return Play(clip, emitter, 1, 1);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume)
	{
		return Play(clip, emitter, volume, 1);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
	{
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		// Parenting to the emitter makes the sound follow it as it moves.
		go.transform.parent = emitter;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		// Destroys the object, and its source with it, clip.length seconds after play starts, so
		// the returned reference is only usable until then.
		Destroy (go, clip.length);
		return source;
	}

	public AudioSource Play(AudioClip clip, Vector3 point) {
		return Play(clip, point, 1, 1);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume) {
		return Play(clip, point, volume, 1);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch) {
		//Create an empty game object
		GameObject go = new GameObject("Audio: " + clip.name);
		// With no parent, the sound stays at this point whatever happens to the caller.
		go.transform.position = point;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(go, clip.length);
		return source;
	}	
}
