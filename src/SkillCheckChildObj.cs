using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hit area of a skill effect (its DMG_Collider child): it answers the living actors whose
/// body is inside the area, nearest first, and for a projectile it calls the owner's hit when it
/// reaches its target (flying) or whenever it passes over an actor (through).
/// </summary>
public class SkillCheckChildObj : MonoBehaviour
{
    /// <summary>The reach of the area at scale 1.</summary>
    public float radius = 1f;

    private Action mOnHit;
    private Actor mFlyTarget;
    private SkillEnum.eDecideTarget mDecideTarget;
    private bool mIsFlying = false;
    private List<Actor> mPassed = new List<Actor>();

    public void Init()
    {
        mIsFlying = false;
        mOnHit = null;
        mFlyTarget = null;
        mPassed.Clear();
    }

    public void InitFlying(Actor iTarget, Action iOnHit, SkillEnum.eDecideTarget iDecideTarget)
    {
        mIsFlying = true;
        mFlyTarget = iTarget;
        mOnHit = iOnHit;
        mDecideTarget = iDecideTarget;
        mPassed.Clear();
    }

    private float GetRange()
    {
        return radius * Mathf.Abs(transform.lossyScale.x);
    }

    private bool IsInRange(Actor iActor)
    {
        Vector3 _body = iActor.myRoots != null && iActor.myRoots.Target_Root != null ? iActor.myRoots.Target_Root.position : iActor.transform.position;
        Vector3 _dir = _body - transform.position;
        _dir.y = 0;
        return _dir.magnitude <= GetRange() + iActor.GetActorColliderRadius();
    }

    /// <summary>
    /// The living actors in the area other than the holder, nearest first unless iSortByDistance
    /// is false (then in the battle's order).
    /// </summary>
    public Actor[] GetInRangeActors(Actor iHolder, bool iSortByDistance = true)
    {
        List<Actor> _result = new List<Actor>();
        // The area meets every actor's body (its ActorDMGTrigger), as Unity's triggers do,
        // whoever made the actor (the co-battle makes its own).
        foreach (ActorDMGTrigger _body in FindObjectsOfType<ActorDMGTrigger>())
        {
            Actor _actor = _body.Owner;
            if (_actor == null || _actor == iHolder || _actor.IsDead || _actor.actorData == null) continue;
            if (IsInRange(_actor))
            {
                _result.Add(_actor);
            }
        }
        if (iSortByDistance)
        {
            _result.Sort((a, b) => Vector3.Distance(transform.position, a.transform.position).CompareTo(Vector3.Distance(transform.position, b.transform.position)));
        }
        return _result.ToArray();
    }

    private void Update()
    {
        if (!mIsFlying || mOnHit == null)
        {
            return;
        }
        if (mDecideTarget == SkillEnum.eDecideTarget.flying)
        {
            if (mFlyTarget != null && !mFlyTarget.IsDead && IsInRange(mFlyTarget))
            {
                mIsFlying = false;
                mOnHit();
            }
        }
        else
        {
            foreach (Actor _actor in GetInRangeActors(null))
            {
                if (!mPassed.Contains(_actor))
                {
                    mPassed.Add(_actor);
                    mOnHit();
                    break;
                }
            }
        }
    }
}
