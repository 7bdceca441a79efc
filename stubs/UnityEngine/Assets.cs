// Stand-in of the Unity engine: assets (text, art, sound, bundles); they keep their state and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }
		internal TextAsset(byte[] iBytes) { m_Text = System.Text.Encoding.UTF8.GetString(iBytes); }

		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_Data;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// keeps the file's bytes; no pixels are decoded
		public bool LoadImage(byte[] data) { m_Data = data; return data != null; }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// This returns the bytes last given to LoadImage unchanged, or an empty array. Unity
		/// instead encodes the texture's current pixels, so ReadPixels and Apply leave no mark on
		/// the result here.
		/// </summary>
		public byte[] EncodeToPNG() { return m_Data ?? new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		/// <summary>
		/// A new texture is made on each call and ReleaseTemporary does nothing, where Unity hands
		/// textures out from a pool and takes them back.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot and, in the overload, pixelsPerUnit are dropped, where Unity sets the sprite's
		/// pivot and scale from them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }

		internal override Object CloneAsset()
		{
			Material _copy = (Material)base.CloneAsset();
			_copy.m_Colors = new Dictionary<string, Color>(m_Colors);
			_copy.m_Floats = new Dictionary<string, float>(m_Floats);
			return _copy;
		}
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color _c) ? _c : Color.white; }
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	// its states are its clips, by name; the first is the default state
	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] m_Clips = new AnimationClip[0];
		public AnimationClip[] animationClips { get { return m_Clips; } }
	}

	// a clip file (.anim) in its plainest form: a line "length|seconds", and a line "event|seconds|functionName" per event
	public class AnimationClip : Object
	{
		internal AnimationEvent[] m_Events = new AnimationEvent[0];
		public float length { get; internal set; }
		public AnimationEvent[] events { get { return m_Events; } }

		internal static AnimationClip Read(string iText)
		{
			AnimationClip _clip = new AnimationClip();
			List<AnimationEvent> _events = new List<AnimationEvent>();
			foreach (string _line in iText.Split('\n'))
			{
				string[] _cells = _line.Trim().Split('|');
				if (_cells[0] == "length" && _cells.Length > 1) _clip.length = float.Parse(_cells[1], System.Globalization.CultureInfo.InvariantCulture);
				if (_cells[0] == "event" && _cells.Length > 2)
					_events.Add(new AnimationEvent { time = float.Parse(_cells[1], System.Globalization.CultureInfo.InvariantCulture), functionName = _cells[2] });
			}
			_events.Sort((a, b) => a.time.CompareTo(b.time));
			_clip.m_Events = _events.ToArray();
			return _clip;
		}
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	// bundles are not read: loading one fails as Unity's does for a file it cannot read
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path)
		{
			Debug.LogError("Unable to open archive file: " + path);
			return null;
		}

		public Object LoadAsset(string name) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
	}
}
