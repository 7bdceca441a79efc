// Stand-in of the Unity engine: Resources. An asset is the file Resources/<path>.<extension> beside the program (src/Game.csproj
// copies src/Resources there), found as Unity finds it, without regard to case. Its extension gives its kind, as Unity's
// importers do: .prefab a GameObject, an image a Texture2D (or Sprite), a sound an AudioClip, .mixer an AudioMixer, .mat a
// Material, .controller an animator controller, .anim an AnimationClip; any other file is a TextAsset of its bytes.
// Art is not read: a file of art is a blank asset of its kind, but for an animation clip (.anim, its length and events, see
// AnimationClip). Missing art or a missing prefab answers a blank placeholder of its name, not null (see GameObject.cs): of
// the asked type, or a GameObject (not in any scene) when no type is asked; the animator of a missing prefab holds the clips
// in the folder of the prefab's name (Resources/<path>/*.anim), the first its default state (a made child's, in the folder of
// its name in its parent's folder; a loaded scene's objects', in Resources/<scene name>/...).
// A missing TextAsset is null: text is not art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string _key = systemTypeInstance.Name + ":" + path.ToLowerInvariant();
			if (s_Cache.TryGetValue(_key, out Object _cached) && _cached) return _cached;
			string _file = FindFile(path);
			Object _asset = _file == null ? Blank(systemTypeInstance, null) : Blank(systemTypeInstance, _file);
			if (_asset == null) return null;
			if (_file == null && _asset is GameObject _placeholder) _placeholder.m_AssetPath = path;
			_asset.name = _file == null ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(_file);
			s_Cache[_key] = _asset;
			return _asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> _result = new List<T>();
			string _dir = FindDirectory(path);
			string[] _files = _dir == null ? new string[0] : Directory.GetFiles(_dir);
			Array.Sort(_files, StringComparer.Ordinal);
			foreach (string _file in _files)
			{
				T _asset = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(_file)));
				if (_asset != null) _result.Add(_asset);
			}
			return _result.ToArray();
		}

		public static void UnloadUnusedAssets() { }

		static string FindDirectory(string iPath)
		{
			string _dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string _part in iPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(_dir)) return null;
				string _next = Array.Find(Directory.GetDirectories(_dir), d => string.Equals(Path.GetFileName(d), _part, StringComparison.OrdinalIgnoreCase));
				if (_next == null) return null;
				_dir = _next;
			}
			return Directory.Exists(_dir) ? _dir : null;
		}

		static string FindFile(string iPath)
		{
			int _slash = iPath.LastIndexOf('/');
			string _dir = FindDirectory(_slash < 0 ? "" : iPath.Substring(0, _slash));
			string _name = iPath.Substring(_slash + 1);
			if (_dir == null) return null;
			return Array.Find(Directory.GetFiles(_dir), f => string.Equals(Path.GetFileNameWithoutExtension(f), _name, StringComparison.OrdinalIgnoreCase));
		}

		// the asset of a file (by its extension), or a blank placeholder when there is no file; null when the kinds differ
		static Object Blank(Type iAsked, string iFile)
		{
			Type _kind;
			switch (iFile == null ? "" : Path.GetExtension(iFile).ToLowerInvariant())
			{
				case "": _kind = iAsked == typeof(Object) ? typeof(GameObject) : iAsked; break;
				case ".prefab": _kind = typeof(GameObject); break;
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": _kind = iAsked == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D); break;
				case ".wav": case ".mp3": case ".ogg": _kind = typeof(AudioClip); break;
				case ".mixer": _kind = typeof(Audio.AudioMixer); break;
				case ".mat": _kind = typeof(Material); break;
				case ".controller": _kind = typeof(RuntimeAnimatorController); break;
				case ".anim": _kind = typeof(AnimationClip); break;
				default: return iAsked.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(iFile)) : null;
			}
			if (!iAsked.IsAssignableFrom(_kind)) return null;
			if (_kind == typeof(GameObject))
			{
				GameObject _go = new GameObject("", true, true);
				_go.m_IsPlaceholder = true;
				return _go;
			}
			if (_kind == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
			if (_kind == typeof(Texture) || _kind == typeof(Texture2D)) return new Texture2D(1, 1);
			if (_kind == typeof(Material)) return new Material(null);
			if (_kind == typeof(AnimationClip) && iFile != null) return AnimationClip.Read(File.ReadAllText(iFile));
			if (_kind == typeof(AudioClip) || _kind == typeof(Audio.AudioMixer) || _kind == typeof(RuntimeAnimatorController)
				|| _kind == typeof(AnimationClip) || _kind == typeof(Font))
				return (Object)Activator.CreateInstance(_kind, true);
			return null;
		}
	}
}
