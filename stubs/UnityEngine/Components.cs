// Stand-in for the Unity engine: renderers, sprites, textures, materials, camera, audio, particles, animation and text assets.
using System;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material(Shader.Find("Sprites/Default"))); } set { mat = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// art is not on these machines: sprites and textures are blank, named after their path
	public sealed class Sprite : Object
	{
		/// <summary>
		/// The rect and pivot are ignored here, unlike in Unity; the sprite takes only the
		/// texture's name.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Texture : Object
	{
		public int width = 8, height = 8;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }

		// reads the size of a PNG or JPEG image; other data stays the 8 x 8 mark Unity shows for it
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = Big(data, 16, 4); height = Big(data, 20, 4);
				return true;
			}
			for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + Big(data, i + 2, 2))
			{
				if (data[i] != 0xFF) break;
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { height = Big(data, i + 5, 2); width = Big(data, i + 7, 2); return true; }
			}
			width = height = 8;
			return false;
		}
		static int Big(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public sealed class Material : Object
	{
		public Texture mainTexture;
		public Material(Shader shader) { name = shader.name; }
	}

	public sealed class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public sealed class AudioClip : Object { }

	// sound is not played: a clip "plays" for no time
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here only a looping clip reports playing, and it never ends; Unity also plays one-shot
		/// clips, with isPlaying true until they finish.
		/// </summary>
		public void Play() { isPlaying = clip != null && loop; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public sealed class Animation : Behaviour, System.Collections.IEnumerable
	{
		/// <summary>
		/// No states are enumerated here, whereas Unity yields one AnimationState per clip.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
		/// <summary>
		/// This always returns true here; Unity returns false when the animation cannot be played.
		/// </summary>
		public bool Play(string animation) { return true; }
	}

	public sealed class AnimationState
	{
		public float speed = 1f;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = Screen.height / 200f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				if (go == null)
				{
					// Unity returns null when no object is tagged MainCamera; this stub creates
					// one at z -10 instead.
					go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					go.transform.position = new Vector3(0, 0, -10);
				}
				return go.GetComponent<Camera>();
			}
		}

		float Unit { get { return orthographicSize * 2f / (Screen.height * rect.height); } }
		Vector2 Centre { get { return new Vector2(Screen.width * (rect.x + rect.width / 2), Screen.height * (rect.y + rect.height / 2)); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Centre.x) * Unit, c.y + (p.y - Centre.y) * Unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Centre.x + (p.x - c.x) / Unit, Centre.y + (p.y - c.y) / Unit, p.z - c.z);
		}
		float Aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(0.5f + (p.x - c.x) / (2f * orthographicSize * Aspect), 0.5f + (p.y - c.y) / (2f * orthographicSize), p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - 0.5f) * 2f * orthographicSize * Aspect, c.y + (p.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
	}
}
