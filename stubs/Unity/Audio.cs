// Stand-in for the Unity engine (part 5: audio), for running the game outside Unity. Nothing is heard:
// a source plays for its clip's length in game time, and a mixer keeps its named values.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>
		/// From Play until the clip's length has passed, or until Stop when it loops.
		/// </summary>
		public bool isPlaying => playing && clip != null && (loop || Time.time < startTime + clip.length);

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Debug.Log("[Audio] play " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : ""));
		}

		public void Stop() => playing = false;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : ScriptableObject
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		AudioMixerGroup master;

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);

		/// <summary>
		/// The mixer's one group, Master.
		/// </summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
			new[] { master ??= new AudioMixerGroup { name = "Master", audioMixer = this } };
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}
}
