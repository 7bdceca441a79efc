// Stand-in helper shared by the plug-in stand-ins (not a plug-in's own API): a hidden MonoBehaviour
// that runs the answers of the stand-in device plug-ins on the next engine frame, as the native
// plug-ins answer a call later and not inside it.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginStandInRunner : MonoBehaviour
{
	static PluginStandInRunner s_Ins;
	readonly List<Action> m_Queued = new List<Action>();

	/// <summary>Runs iAction on the next frame.</summary>
	public static void Post(Action iAction)
	{
		if (s_Ins == null)
		{
			GameObject _go = new GameObject("PluginStandInRunner");
			DontDestroyOnLoad(_go);
			s_Ins = _go.AddComponent<PluginStandInRunner>();
		}
		s_Ins.m_Queued.Add(iAction);
	}

	void Update()
	{
		Action[] _now = m_Queued.ToArray();
		m_Queued.Clear();
		foreach (Action _action in _now)
		{
			_action();
		}
	}
}
