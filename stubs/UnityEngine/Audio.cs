// Stand-in for the Unity engine: audio sources, which only write what they do to the log.
using System.Globalization;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		float level = 1f;

		/// <summary>
		/// Stays true after Play until Stop or Pause, unlike Unity, where it turns false when a
		/// clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public float volume
		{
			get { return level; }
			set
			{
				level = value;
				Player.Write("volume " + value.ToString(CultureInfo.InvariantCulture) + (clip != null ? " " + clip.name : ""));
			}
		}

		public void Play()
		{
			isPlaying = true;
			Player.Write("play " + ClipName(clip));
		}

		public void Stop()
		{
			isPlaying = false;
			Player.Write("stop " + ClipName(clip));
		}

		public void Pause()
		{
			isPlaying = false;
			Player.Write("pause " + ClipName(clip));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Player.Write("oneshot " + ClipName(oneShot));
		}

		static string ClipName(AudioClip audioClip)
		{
			return audioClip == null ? "none" : audioClip.name;
		}
	}
}
