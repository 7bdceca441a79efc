// Stand-in of the Unity engine: scenes and SceneManager. Scenes are not written: a scene is a name and its root
// objects; loading one makes a blank placeholder root of the scene's name (as missing prefabs get one).
// A load happens at the start of the next frame, as in Unity; Single unloads the other scenes but DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly int m_Handle;
		internal Scene(int iHandle) { m_Handle = iHandle; }

		internal Engine.SceneData data { get { return m_Handle == 0 ? null : Engine.FindScene(m_Handle); } }
		public string name { get { return data?.m_Name; } }
		public bool IsValid() { return data != null; }
		public GameObject[] GetRootGameObjects()
		{
			Engine.SceneData _d = data;
			if (_d == null) throw new ArgumentException("The scene is invalid.");
			return Engine.Roots(_d).ToArray();
		}
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return Engine.s_Scenes.Count; } }

		public static Scene GetSceneAt(int index) { return new Scene(Engine.s_Scenes[index].m_Handle); }
		public static Scene GetSceneByName(string name)
		{
			Engine.SceneData _s = Engine.s_Scenes.Find(s => s.m_Name == name);
			return new Scene(_s == null ? 0 : _s.m_Handle);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.IsValid()) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
			Engine.s_ActiveScene = scene.data;
			return true;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.s_PendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode)); }

		// moves the roots of the source scene into the destination and unloads the source
		public static void MergeScenes(Scene sourceScene, Scene destinationScene)
		{
			if (!sourceScene.IsValid()) throw new ArgumentException("Source scene is not valid.");
			if (!destinationScene.IsValid()) throw new ArgumentException("Destination scene is not valid.");
			foreach (GameObject _root in sourceScene.GetRootGameObjects()) _root.m_Scene = destinationScene.data;
			Engine.s_Scenes.Remove(sourceScene.data);
			if (Engine.s_ActiveScene == sourceScene.data) Engine.s_ActiveScene = destinationScene.data;
		}

		internal static void Loaded(Scene iScene, LoadSceneMode iMode) { sceneLoaded?.Invoke(iScene, iMode); }
	}
}

namespace UnityEngine
{
	internal static partial class Engine
	{
		internal static readonly List<KeyValuePair<string, SceneManagement.LoadSceneMode>> s_PendingLoads = new List<KeyValuePair<string, SceneManagement.LoadSceneMode>>();

		static void ProcessSceneLoads()
		{
			while (s_PendingLoads.Count > 0)
			{
				KeyValuePair<string, SceneManagement.LoadSceneMode> _load = s_PendingLoads[0];
				s_PendingLoads.RemoveAt(0);
				SceneData _s = LoadScene(_load.Key, _load.Value == SceneManagement.LoadSceneMode.Additive);
				try { SceneManagement.SceneManager.Loaded(new SceneManagement.Scene(_s.m_Handle), _load.Value); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
