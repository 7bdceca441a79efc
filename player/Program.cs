// The engine player's part: it makes the first scene's root object, runs frames and prints the log.
// Unity loads the first scene ("Login"), whose root object holds the start component: each load of
// that scene (also the one after a game restart) gets a DataModuleManager on its root. The code's
// fixed server addresses point at this machine: the game's own Virtual Server, and loopback for the
// UDP log. Frames run until a Login view is on top of the view stack (the language choice on a first
// run, the login page otherwise) or the time bound is reached; the engine's Debug writes the log.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>Simulated seconds the player runs at most.</summary>
	const float const_MaxSeconds = 60f;

	public static int Main(string[] args)
	{
		RPS_ProjectSettings.FirstConnect_SchedulerServer_Host = RPS_ProjectSettings.DefaultHost = ProjectSettings.IP_Port_HostList.Find(iHost => iHost.Name == "Virtual Server");
		RPS_ProjectSettings.UDP_LogServer_ip = "127.0.0.1";

		SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
		{
			if (iScene.name == SceneModule.const_FirstSceneName)
			{
				iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
			}
		};
		SceneManager.LoadScene(SceneModule.const_FirstSceneName);

		Type _loginView = null;
		bool _isLoginViewUp = EngineRunner.RunUntil(() =>
		{
			_loginView = Singleton<UIViewStackModule>.isSingletonExist() ? Singleton<UIViewStackModule>.Ins.GetStackToppestMainUI() : null;
			return _loginView == typeof(Login_Main_LanguageChoose_UIView) || _loginView == typeof(Login_Main_UIView);
		}, const_MaxSeconds);

		Debug.Log(_isLoginViewUp
			? "Player: the Login view is up (" + _loginView.Name + ")"
			: "Player: no Login view after " + const_MaxSeconds + " s");
		// the game's own threads (network clients) must not keep the process running
		Environment.Exit(_isLoginViewUp ? 0 : 1);
		return 0;
	}
}
