// Stand-in for the Unity engine: renderers, text, cameras, particles, legacy animation and audio. Each holds its
// state (enabled, colour, text, playing) and draws or sounds nothing; missing art is a blank placeholder.
namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	/// <summary>A blank placeholder for art.</summary>
	public class Sprite : Object { }

	public class Renderer : Component
	{
		private Material ownMaterial = new Material();
		private bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material material { get { return ownMaterial; } set { ownMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color { get { return material.color; } set { material.color = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.allComponents) if (c is Camera cam && cam && cam.gameObject.activeInHierarchy) return cam;
				return null;
			}
		}

		/// <summary>0..1 across the view for a world point: the orthographic view is centred on the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 d = position - transform.position;
			return new Vector3(0.5f + d.x / (2 * halfWidth), 0.5f + d.y / (2 * halfHeight), d.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
	}

	/// <summary>A clip of legacy animation or of sound; only its length matters here.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Legacy animation: playing for its clip's length.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		private float endTime = -1f;
		private bool looping;

		public bool isPlaying { get { return looping || Time.time < endTime; } }

		public bool IsPlaying(string name) { return isPlaying; }

		public bool Play()
		{
			looping = false;
			endTime = Time.time + (clip ? clip.length : 0f);
			return true;
		}

		public bool Play(string name) { return Play(); }

		public void Stop()
		{
			looping = false;
			endTime = -1f;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private bool playing;
		private float endTime;

		public bool isPlaying { get { return playing && gameObject.activeInHierarchy && (loop || !clip || Time.time < endTime); } }

		/// <summary>A disabled source or one on an inactive object does not play, as in Unity.</summary>
		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			playing = true;
			endTime = Time.time + (clip ? clip.length : 0f);
		}

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		private void OnDisable() { playing = false; }
	}
}
