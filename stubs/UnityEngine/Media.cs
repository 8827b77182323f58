// Stand-in for the Unity engine's output and asset types. Nothing is drawn or heard: text, colours,
// volumes and animation triggers are kept for the host to read, other sound and animation calls do
// nothing; WWW reads files and HTTP addresses for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		/// <summary>Nothing reads a shader's value back, so it isn't kept.</summary>
		public void SetFloat(string name, float value) { }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material _material;
		/// <summary>Each renderer gets its own material on first use.</summary>
		public Material material
		{
			get { return _material ??= new Material(); }
			set { _material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { rect = rect };
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		List<(string prefix, float length, string message, string moved, Vector3 offset)> _clips = new List<(string, float, string, string, Vector3)>();
		public string lastTrigger { get; private set; }

		/// <summary>
		/// Host side, a clip: a trigger starting with the prefix moves a child by the offset for the
		/// clip's length, then sends the message to this object, as an animation event does.
		/// The child is named, so that copies of the object move their own.
		/// </summary>
		public void AddClip(string triggerPrefix, float length, string message, string moved, Vector3 offset) =>
			_clips.Add((triggerPrefix, length, message, moved, offset));

		public void SetTrigger(string name)
		{
			lastTrigger = name;
			foreach (var clip in _clips.Where(c => name.StartsWith(c.prefix)))
			{
				Transform moved = World.Tree(gameObject.root).First(g => g.name == clip.moved).transform;
				moved.localPosition += clip.offset;
				World.Schedule(this, clip.length, () =>
				{
					moved.localPosition -= clip.offset;
					gameObject.SendMessage(clip.message);
				});
			}
		}

		/// <summary>Nothing reads a parameter back, so it isn't kept.</summary>
		public void SetFloat(string name, float value) { }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] => _states.TryGetValue(name, out AnimationState s) ? s : _states[name] = new AnimationState();
		public bool Play(string animation) => true;
	}

	/// <summary>Downloads at once: a file: address or an http: one, read for real.</summary>
	public class WWW : IDisposable
	{
		public byte[] bytes { get; }
		public string error { get; }

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file:"))
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
					using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
						bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>The image's size is read from its PNG header.</summary>
		public Texture2D texture
		{
			get
			{
				if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G')
					throw new InvalidOperationException("not a PNG image");
				return new Texture2D(BigEndian(16), BigEndian(20));
			}
		}

		/// <summary>Nothing native is held here.</summary>
		public void Dispose() { }

		int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
	}
}
