// Stand-in for Unity's audio: sources hold their clip and settings and record what plays; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples, frequency = 44100;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public int timeSamples;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; timeSamples = 0; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { isPlaying = false; timeSamples = 0; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
