// Stand-in for UnityEngine.AudioSource: no sound is made; a source keeps its clip, volume and loop flag and reports
// isPlaying from Play until Stop (a clip that does not loop ends after its length, one second for the placeholders).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float left;
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; left = 1; }
		public void Stop() { playing = false; }
		internal override void Tick()
		{
			if (!playing || loop) return;
			left -= Time.deltaTime;
			if (left <= 0) playing = false;
		}
		internal override void EnabledChanged(bool on)
		{
			if (on && playOnAwake && clip != null) Play();
			if (!on) playing = false;
		}
	}
}
