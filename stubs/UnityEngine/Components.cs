// Stand-in of the Unity engine: rendering, animation, sound, camera and physics parts; they keep their state and draw,
// play and hit nothing; an animator plays the clips it holds only for their time and events (the animator of a missing
// prefab's placeholder holds the .anim clip data in the folder of the prefab's path, src/Resources/<path>/*.anim).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// as Unity's: reading materials or material gives the renderer its own copies of the shared ones
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_OwnMaterials;

		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; m_OwnMaterials = false; } }

		public Material[] materials
		{
			get
			{
				if (!m_OwnMaterials)
				{
					m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : (Material)m.CloneAsset());
					m_OwnMaterials = true;
				}
				return (Material[])m_Materials.Clone();
			}
		}

		public Material material
		{
			get { Material[] _own = materials; return _own.Length > 0 ? _own[0] : null; }
			set { m_Materials = new[] { value }; m_OwnMaterials = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		public Texture targetTexture { get; set; }  // Unity types it RenderTexture; the game assigns a Texture field to it
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(ScreenToWorldPoint(pos), transform.forward); }

		// the screen's middle is the camera's position; the screen's height spans twice orthographicSize
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float _unit = 2f * orthographicSize / Screen.height;
			return transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) * _unit, (position.y - Screen.height / 2f) * _unit, position.z);
		}

		// the inverse of ScreenToWorldPoint
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float _unit = 2f * orthographicSize / Screen.height;
			Vector3 _local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(_local.x / _unit + Screen.width / 2f, _local.y / _unit + Screen.height / 2f, _local.z);
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_Hash;
		internal float m_Length;
		public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
		public float length { get { return m_Length; } }
		public float speed { get { return 1f; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } }
	}

	// keeps the state last played and the parameters set; its states are the clips its controller holds; a state whose clip it holds plays
	// that clip (once, at the animator's speed, on scaled time) and sends the clip's events to the
	// object's behaviours as Unity's does; other states last no time
	public class Animator : Behaviour
	{
		string m_State = "";
		AnimationClip m_Clip;
		float m_ClipTime;
		bool m_ClipDone;
		RuntimeAnimatorController m_Controller;
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

		// setting it starts its default state, as in Unity
		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; PlayDefault(); } }
		public float speed { get; set; } = 1f;

		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

		public void Play(string stateName) { PlayState(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { PlayState(stateName); }
		public void CrossFade(string stateName, float normalizedTransitionDuration) { PlayState(stateName); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { PlayState(stateName); }
		public bool HasState(int layerIndex, int stateID) { return m_Controller != null && Array.Exists(m_Controller.m_Clips, c => StringToHash(c.name) == stateID); }
		public void Rebind() { m_State = ""; PlayDefault(); }

		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public void SetTrigger(string name) { m_Parameters[name] = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Hash = StringToHash(m_State), m_Length = m_Clip != null ? m_Clip.length : 0f }; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return m_Clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = m_Clip } }; }

		// the placeholder of a missing prefab holds the clips that ship in the folder of its name
		internal void TakeClipsOf(string iAssetPath)
		{
			AnimationClip[] _clips = Resources.LoadAll<AnimationClip>(iAssetPath);
			if (_clips.Length > 0) runtimeAnimatorController = new RuntimeAnimatorController { m_Clips = _clips };
		}

		void OnEnable() { PlayDefault(); }

		void PlayDefault()
		{
			if (m_Controller != null && m_Controller.m_Clips.Length > 0) PlayState(m_Controller.m_Clips[0].name);
		}

		void PlayState(string iState)
		{
			m_State = iState;
			m_Clip = m_Controller == null ? null : Array.Find(m_Controller.m_Clips, c => c.name == iState);
			m_ClipTime = 0f;
			m_ClipDone = false;
		}

		void Update()
		{
			if (m_Clip == null || m_ClipDone) return;
			AnimationClip _clip = m_Clip;
			float _to = m_ClipTime + Time.deltaTime * speed;
			bool _end = _to >= _clip.length;
			foreach (AnimationEvent _e in _clip.events)
			{
				if (_e.time >= m_ClipTime && (_e.time < _to || (_end && _e.time <= _clip.length)))
				{
					foreach (Component _c in gameObject.m_Components.ToArray())
						if (_c is MonoBehaviour _mb && !_mb.m_Destroyed) Engine.CallMessage(_mb, _e.functionName);
				}
				if (m_Clip != _clip) return;
			}
			m_ClipTime = _to;
			m_ClipDone = _end;
		}
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool Play(string animation) { return false; }
		public bool IsPlaying(string name) { return false; }
		public AnimationClip GetClip(string name) { return null; }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		public bool enableEmission { get; set; } = true;
		public bool isStopped { get { return !m_Playing; } }
		public void Play() { m_Playing = true; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class CanvasRenderer : Component { }

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform { get { return null; } }
	}

	// no colliders: a ray hits nothing
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	// the project's layers are not written: the built-in ones keep their numbers, a named one gets the next free number
	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int _i = s_Names.IndexOf(layerName);
			if (_i >= 0) return _i;
			if (s_Names.Count >= 32) return -1;
			s_Names.Add(layerName);
			return s_Names.Count - 1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int _mask = 0;
			foreach (string _n in layerNames)
			{
				int _layer = NameToLayer(_n);
				if (_layer >= 0) _mask |= 1 << _layer;
			}
			return _mask;
		}
	}

	// there is no Java VM: as in Unity off a device, making a Java class fails
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose() { }
		public T CallStatic<T>(string methodName, params object[] args) { throw new Exception("JNI: no Java VM"); }
		public T GetStatic<T>(string fieldName) { throw new Exception("JNI: no Java VM"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw new Exception("JNI: Init'd AndroidJavaClass with null ptr!"); }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	// a mixer's groups are not written: a blank mixer answers a group of the asked name (as placeholders do)
	public class AudioMixer : Object
	{
		readonly System.Collections.Generic.Dictionary<string, AudioMixerGroup> m_Groups = new System.Collections.Generic.Dictionary<string, AudioMixerGroup>();

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			if (!m_Groups.TryGetValue(subPath, out AudioMixerGroup _group))
				m_Groups[subPath] = _group = new AudioMixerGroup { name = subPath };
			return new[] { _group };
		}
	}
}
