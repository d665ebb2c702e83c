// Stands in for Unity's engine: audio (no sound device; an AudioSource records what it played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		// The names of the clips played, in order (a copy starts with none)
		[NonSerialized]
		public List<string> PlayedClips = new List<string> ();

		public void Play ()
		{
			if (clip != null)
				PlayedClips.Add (clip.name);
		}

		public void PlayOneShot (AudioClip clip)
		{
			if (clip != null)
				PlayedClips.Add (clip.name);
		}
	}

	public static class AudioListener
	{
		// Mutes every source
		public static bool pause;
	}
}
