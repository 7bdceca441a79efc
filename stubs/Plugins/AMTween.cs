// Stand-in of the Animator Timeline plug-in (AMTween, AMTake) as the game's story player drives it.
// An AMTween is one action of a take on a target object: it waits until started (StartDisabled for
// all, AwakeGameObj for one), then plays for its "delay" plus "time" seconds on the engine's frames
// and ends, calling its "oncomplete". Its arguments (tweenArguments) are the action's Hashtable:
//   "delay", "time"    seconds (float or int)
//   "oncomplete"       an Action run when the action ends
//   "count"            true when the action counts towards SetTargetCount
//   "close_dialogue"   true when the action closes the dialogue (IsCloseDialogue)
// When as many counted actions have ended as SetTargetCount asked for, onTargetCountReached runs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AMTween : MonoBehaviour
{
	static readonly List<AMTween> s_All = new List<AMTween>();
	static int s_TargetCount;
	static int s_CountedEnded;

	/// <summary>Runs once the counted actions asked for by SetTargetCount have all ended.</summary>
	public static Action onTargetCountReached;

	public Hashtable tweenArguments = new Hashtable();

	bool m_Playing;
	float m_Elapsed;

	/// <summary>Adds a waiting action with these arguments to iTarget.</summary>
	public static AMTween Launch(GameObject iTarget, Hashtable iArgs)
	{
		AMTween _tween = iTarget.AddComponent<AMTween>();
		_tween.tweenArguments = iArgs;
		s_All.Add(_tween);
		return _tween;
	}

	static List<AMTween> Alive()
	{
		s_All.RemoveAll(t => t == null);
		return new List<AMTween>(s_All);
	}

	/// <summary>Starts every action still waiting.</summary>
	public static void StartDisabled()
	{
		foreach (AMTween _tween in Alive())
		{
			if (!_tween.m_Playing)
				_tween.AwakeGameObj();
		}
	}

	/// <summary>Stops and removes every action.</summary>
	public static void Stop()
	{
		ResetTargetCount();
		foreach (AMTween _tween in Alive())
			_tween.Dispose();
	}

	public static void SetTargetCount(int iCount)
	{
		s_TargetCount = iCount;
		s_CountedEnded = 0;
	}

	public static void ResetTargetCount()
	{
		SetTargetCount(0);
	}

	/// <summary>Shows the target object and starts this action.</summary>
	public void AwakeGameObj()
	{
		gameObject.SetActive(true);
		m_Elapsed = 0f;
		m_Playing = true;
	}

	public bool IsCount() { return Flag("count"); }

	public bool IsCloseDialogue() { return Flag("close_dialogue"); }

	/// <summary>Stops and removes this action.</summary>
	public void Dispose()
	{
		m_Playing = false;
		s_All.Remove(this);
		Destroy(this);
	}

	bool Flag(string iKey)
	{
		return tweenArguments.ContainsKey(iKey) && (bool)tweenArguments[iKey];
	}

	float Seconds(string iKey)
	{
		return tweenArguments.ContainsKey(iKey) ? Convert.ToSingle(tweenArguments[iKey]) : 0f;
	}

	void Update()
	{
		if (!m_Playing)
			return;
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed < Seconds("delay") + Seconds("time"))
			return;

		m_Playing = false;
		Action _onComplete = tweenArguments["oncomplete"] as Action;
		if (_onComplete != null)
			_onComplete();
		if (IsCount())
		{
			s_CountedEnded++;
			if (s_TargetCount > 0 && s_CountedEnded == s_TargetCount && onTargetCountReached != null)
				onTargetCountReached();
		}
	}
}

/// <summary>A take of the timeline (the story module keeps the one it plays).</summary>
public class AMTake
{
}
