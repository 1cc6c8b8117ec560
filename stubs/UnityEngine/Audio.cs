// Stand-in for Unity's engine: AudioClip (decoded samples) and AudioSource (play position on simulated time;
// there is no sound device).
using System;

namespace UnityEngine
{
	public enum AudioType { MPEG = 13 }

	public sealed class AudioClip : Object
	{
		float[] data;
		int ch, freq;

		// Interleaved samples, channels * lengthSamples of them.
		internal AudioClip(string name, float[] data, int channels, int frequency) { this.name = name; this.data = data; ch = channels; freq = frequency; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip(name, new float[lengthSamples * channels], channels, frequency);
		}

		public int samples { get { return ch == 0 ? 0 : data.Length / ch; } }
		public int channels { get { return ch; } }
		public int frequency { get { return freq; } }
		public float length { get { return freq == 0 ? 0f : (float)samples / freq; } }

		public bool GetData(float[] data, int offsetSamples)
		{
			int start = offsetSamples * ch;
			for (int i = 0; i < data.Length; i++) data[i] = start + i < this.data.Length && start + i >= 0 ? this.data[start + i] : 0f;
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		[NonSerialized] bool playing;
		[NonSerialized] float t;

		public bool isPlaying { get { return playing; } }
		public float time { get { return t; } set { t = value; } }

		// Play on a paused source goes on from where it was, as in Unity.
		public void Play()
		{
			if (playing) t = 0f;
			playing = clip != null;
		}

		public float volume { get; set; } = 1f;

		public void Stop() { playing = false; t = 0f; }
		public void Pause() { playing = false; }

		internal void Advance(float dt)
		{
			if (!playing) return;
			t += dt;
			if (clip == null || t >= clip.length) Stop();
		}
	}
}
