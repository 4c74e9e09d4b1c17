// Stand-in for Unity's assets and render components: TextAsset, Texture/Texture2D, Sprite, Material, AudioClip,
// AnimationClip, AnimationCurve, SpriteRenderer, LineRenderer, ParticleSystem. Nothing is drawn: each keeps what is set
// (names, pixels, colours, positions) so the scripts and the host's text view can read it back.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes { get { return data; } }
	}

	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object
	{
		internal int w = 1, h = 1;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color32[width * height]; }
		/// <summary>
		/// The format and mipmap arguments are ignored: pixels are always kept as Color32 and there
		/// are no mip levels. Unity stores the texture in the given format and can build mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		/// <summary>
		/// Apply does nothing in this stub, because SetPixels32 already stores the pixels. In
		/// Unity, Apply uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		Texture2D tex;
		/// <summary>The size in world units (the rect over pixels per unit); zero for a placeholder.</summary>
		internal Vector2 size;
		public Texture2D texture { get { return tex; } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { tex = texture, name = texture != null ? texture.name : "", size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) };
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class PhysicsMaterial2D : Object
	{
		[SerializeField] internal float bounciness;
		[SerializeField] internal float friction = 0.4f;
	}

	public class AudioClip : Object { }

	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object
	{
		[SerializeField] internal float clipLength = 1;
		public float length { get { return clipLength; } }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		internal Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Hermite interpolation between the keys, as Unity evaluates a curve.</summary>
		internal float Evaluate(float t)
		{
			if (keys == null || keys.Length == 0) return t;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (t > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0) return b.value;
				float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
					+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool rendererEnabled = true;
		public bool enabled { get { return rendererEnabled; } set { rendererEnabled = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		internal int plays;
		public void Play() { plays++; }
	}
}
