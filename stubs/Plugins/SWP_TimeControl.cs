// Stand-in of the SWP Time Control plug-in as the game uses it: each SWP_TimedGameObject belongs to a
// time group (ControllerGroupID) under one SWP_TimeGroupController, keeps its group's speed in
// percent and applies it to the Animators of its object and the object's children.
using System.Collections.Generic;
using UnityEngine;

public class SWP_InternalTimedGameObject : MonoBehaviour
{
	public float fCurrentSpeedPercent = 100f;

	internal void SetSpeedPercent(float iPercent)
	{
		fCurrentSpeedPercent = iPercent;
		foreach (Animator _animator in GetComponentsInChildren<Animator>(true))
		{
			_animator.speed = iPercent / 100f;
		}
	}
}

public class SWP_TimedGameObject : SWP_InternalTimedGameObject
{
	public int ControllerGroupID;
	public SWP_TimeGroupController TimeGroupController;
	/// <summary>True on an actor's own object, false on its effects and other objects.</summary>
	public bool IsActor;
}

/// <summary>The global time controller; the game only adds it, and no call sets a global speed.</summary>
public class SWP_TimeGlobalController : MonoBehaviour
{
}

public class SWP_TimeGroupController : MonoBehaviour
{
	const float Paused = 0f;
	const float Running = 100f;

	List<SWP_TimedGameObject> TimedObjects()
	{
		List<SWP_TimedGameObject> _list = new List<SWP_TimedGameObject>();
		foreach (SWP_TimedGameObject _timed in FindObjectsOfType<SWP_TimedGameObject>())
		{
			if (_timed.TimeGroupController == this)
				_list.Add(_timed);
		}
		return _list;
	}

	/// <summary>The time group of iMe's object, or -1 when it has none.</summary>
	static int GroupOf(Component iMe)
	{
		SWP_TimedGameObject _timed = iMe == null ? null : iMe.GetComponent<SWP_TimedGameObject>();
		return _timed == null ? -1 : _timed.ControllerGroupID;
	}

	public void PauseAllGroupForRPS()
	{
		foreach (SWP_TimedGameObject _timed in TimedObjects())
			_timed.SetSpeedPercent(Paused);
	}

	public void ResumeAllGroupTimeForRPS()
	{
		foreach (SWP_TimedGameObject _timed in TimedObjects())
			_timed.SetSpeedPercent(Running);
	}

	/// <summary>Pauses every time group but iMe's own.</summary>
	public void PauseAllGroupExceptMe(Component iMe)
	{
		int _myGroup = GroupOf(iMe);
		foreach (SWP_TimedGameObject _timed in TimedObjects())
		{
			if (_timed.ControllerGroupID != _myGroup)
				_timed.SetSpeedPercent(Paused);
		}
	}

	/// <summary>Resumes every time group that PauseAllGroupExceptMe(iMe) paused: all but iMe's own.</summary>
	public void ResumeAllGroupTimeForRPS(Component iMe)
	{
		int _myGroup = GroupOf(iMe);
		foreach (SWP_TimedGameObject _timed in TimedObjects())
		{
			if (_timed.ControllerGroupID != _myGroup)
				_timed.SetSpeedPercent(Running);
		}
	}

	/// <summary>Resumes one time group; with iExceptActor its actor's own object stays as it is
	/// (a frozen or stoned actor stays stopped while its effects run on).</summary>
	public void ResumeGroupTimeForRPS(int iGroupID, bool iExceptActor = false)
	{
		foreach (SWP_TimedGameObject _timed in TimedObjects())
		{
			if (_timed.ControllerGroupID == iGroupID && !(iExceptActor && _timed.IsActor))
				_timed.SetSpeedPercent(Running);
		}
	}
}
