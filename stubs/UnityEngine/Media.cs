// Stand-in for Unity's Renderer/SpriteRenderer (state only) and AudioSource: nothing sounds, each play, stop or
// pause prints one line ("[sound] play se_Button") through Engine.Print so a run shows it.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		string playing;
		public bool isPlaying { get { return playing != null; } }

		public void Play()
		{
			if (clip == null) return;
			playing = clip.name;
			Engine.Print("[sound] play " + playing + (loop ? " (loop)" : ""));
		}

		public void Stop() { Halt("stop"); }

		public void Pause() { Halt("pause"); }

		void Halt(string what)
		{
			if (playing == null) return;
			Engine.Print("[sound] " + what + " " + playing);
			playing = null;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip != null) Engine.Print("[sound] play " + clip.name);
		}
	}
}
