// Stand-in for the Unity engine (UnityEngine): renderers, meshes, sprites, particles, audio, animator
// and textures. Nothing is drawn or heard; each keeps its state for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object { }
	public class Material : Object { }
	public class Sprite : Object { }

	public class Renderer : Component
	{
		public Material material;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public void Play() { }
		public void Stop() { }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The names of the sources played, for the host to list.</summary>
		public static readonly List<string> played = new List<string>();
		public float volume = 1;
		public void Play() { played.Add(name); }

		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public readonly int width, height;
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
