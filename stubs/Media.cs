// Stands in for the Unity engine's animation, sound, particles and rendering: nothing is drawn or
// heard, each keeps its values for the host to read.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Keeps the values set on it; a trigger stays set until the host reads it off.</summary>
	public class Animator : Behaviour {
		public float speed = 1;
		public Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) {
			values[name] = value;
		}

		public void SetInteger(string name, int value) {
			values[name] = value;
		}

		public void SetTrigger(string name) {
			values[name] = true;
		}
	}

	public class AudioClip : Object {
		/// <summary>Seconds, set by the host.</summary>
		public float length = 1;
	}

	/// <summary>Plays nothing; played keeps every clip started, in order, for the host to show.</summary>
	public class AudioSource : Behaviour {
		public static List<AudioClip> played = new List<AudioClip>();
		public AudioClip clip;
		public float pitch = 1;
		float end = -1;

		public bool isPlaying {
			get { return Time.time < end; }
		}

		public void Play() {
			end = Time.time + (clip ? clip.length : 0);
			played.Add(clip);
		}

		public void Stop() {
			end = -1;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			played.Add(clip);
		}
	}

	/// <summary>Counts what it emits and whether it plays.</summary>
	public class ParticleSystem : Component {
		public float startRotation;
		public int particleCount;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Emit(int count) {
			particleCount += count;
		}
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public float fillAmount = 1;
	}
}
