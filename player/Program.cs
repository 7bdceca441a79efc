// The engine player's part: it makes the first scene's root object, runs frames and prints the log.
// Unity loads the first scene ("Login"), whose root object holds the start component; a scene file
// names its components by type, and so does this player: each load of that scene (also the one
// after a game restart) gets a DataModuleManager on its root. Frames run until a Login view is up
// (the language choice on a first run, the login page otherwise) or the time bound is reached; the
// engine's Debug writes the log to the console.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	const string const_FirstSceneName = "Login";
	const string const_StartComponent = "DataModuleManager, Game";
	static readonly string[] const_LoginViews = { "Login_Main_UIView, Game", "Login_Main_LanguageChoose_UIView, Game" };

	/// <summary>Simulated seconds the player runs at most.</summary>
	const float const_MaxSeconds = 60f;

	public static int Main(string[] args)
	{
		Type _startComponent = Type.GetType(const_StartComponent, true);
		SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
		{
			if (iScene.name == const_FirstSceneName)
			{
				typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(_startComponent).Invoke(iScene.GetRootGameObjects()[0], null);
			}
		};
		SceneManager.LoadScene(const_FirstSceneName);

		Type _loginView = null;
		bool _isLoginViewUp = EngineRunner.RunUntil(() => (_loginView = FindLoginView()) != null, const_MaxSeconds);

		Debug.Log(_isLoginViewUp
			? "Player: the Login view is up (" + _loginView.Name + ")"
			: "Player: no Login view after " + const_MaxSeconds + " s");
		// the game's own threads (network clients) must not keep the process running
		Environment.Exit(_isLoginViewUp ? 0 : 1);
		return 0;
	}

	static Type FindLoginView()
	{
		foreach (string _viewName in const_LoginViews)
		{
			Type _view = Type.GetType(_viewName);
			Component _found = _view == null ? null : (Component)typeof(UnityEngine.Object).GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(_view).Invoke(null, null);
			// up: brought in and put on the view stack (under the UIViewStackModule object)
			if (_found != null && _found.transform.parent != null && _found.transform.parent.name == "UIViewStackModule")
			{
				return _view;
			}
		}
		return null;
	}
}
