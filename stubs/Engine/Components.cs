// Stand-in for the Unity engine (UnityEngine): cameras, renderers, sprites, text meshes, particles, audio,
// animators and textures. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.Live<Camera>())
				{
					if (c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		/// <summary>An orthographic camera: the ray starts at the screen point on the camera's plane and looks along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = Screen.width * rect.width / (Screen.height * rect.height);
			float x = (position.x / Screen.width - rect.x) / rect.width - 0.5f;
			float y = (position.y / Screen.height - rect.y) / rect.height - 0.5f;
			Vector3 origin = transform.position + new Vector3(x * 2 * orthographicSize * aspect, y * 2 * orthographicSize, 0);
			return new Ray(origin, new Vector3(0, 0, 1));
		}
	}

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

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	/// <summary>Keeps what is playing; a one-shot leaves no state behind.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public AudioClip clip;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	/// <summary>Keeps the parameters the scripts set.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
	}

	/// <summary>
	/// Counts particles without drawing them: while emitting, it makes emissionRate a second, each living
	/// startLifetime seconds; a system that does not loop stops emitting after duration.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		float age;
		float lastEmitted = float.NegativeInfinity;

		internal void Tick(float dt)
		{
			age += dt;
			if (enableEmission && emissionRate > 0 && (loop || age <= duration)) lastEmitted = age;
		}

		public bool IsAlive(bool withChildren = true)
		{
			if (age - lastEmitted < startLifetime) return true;
			if (withChildren)
			{
				foreach (Transform child in transform)
				{
					ParticleSystem inner = child.GetComponent<ParticleSystem>();
					if (inner && inner.IsAlive(true)) return true;
				}
			}
			return false;
		}
	}

	public enum TextureFormat { RGB24 }

	/// <summary>Pixels start black; ReadPixels reads a blank screen; EncodeToPNG writes a real PNG of them.</summary>
	public class Texture2D : Object
	{
		readonly int width, height;
		readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels, 0, pixels.Length); }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 3, width * 3);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width, height, 0x08020000, 0), 13);
			Chunk(png, "IDAT", raw.ToArray(), (int)raw.Length);
			Chunk(png, "IEND", new byte[0], 0);
			return png.ToArray();
		}

		static byte[] BigEndian(params int[] values)
		{
			byte[] bytes = new byte[values.Length * 4];
			for (int i = 0; i < values.Length; i++)
			{
				for (int b = 0; b < 4; b++) bytes[i * 4 + b] = (byte)(values[i] >> (24 - 8 * b));
			}
			return bytes;
		}

		static void Chunk(Stream png, string type, byte[] data, int length)
		{
			byte[] body = new byte[4 + length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, length);
			png.Write(BigEndian(length));
			png.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			png.Write(BigEndian((int)~crc));
		}
	}
}
