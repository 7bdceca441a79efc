using UnityEngine;

/// <summary>
/// Walks a battle actor over the field: toward a point or an actor at its run speed (scaled by its
/// time group), turning as it goes, and stops at the distance its body and the target's allow.
/// A knock-away throws it back from where it faces; a forced move (rush) resumes once the actor
/// may act again. The agent holds the body radius that the battle reads.
/// </summary>
public class NewActorMoveController : MonoBehaviour
{
    /// <summary>
    /// The walking body of the actor: its radius and its base speeds.
    /// </summary>
    public class NavAgent
    {
        public float radius = 0.5f;
        public float speed = 3.5f;
        public bool enabled = true;
    }

    private const float mKnockAwayDistance = 1.5f;
    private const float mNarrowRate = 0.5f;

    private Actor mActor;
    private ActorDMGTrigger mCollider;
    private int mTimeGroupID;
    private NavAgent mAgent = new NavAgent();
    private float mDefRadius = 0.5f;
    private float mSpeedRate = 1f;
    private float mRotationRate = 1f;

    private bool mIsMoving = false;
    private Vector3 mTargetPoint;
    private Actor mTargetActor;
    private bool mIsForceMove = false;

    public void Init(Actor iActor, ActorDMGTrigger iCollider, int iTimeGroupID)
    {
        mActor = iActor;
        mCollider = iCollider;
        mTimeGroupID = iTimeGroupID;
        if (mCollider != null)
        {
            mAgent.radius = mCollider.radius;
        }
        mDefRadius = mAgent.radius;
    }

    public NavAgent GetNavAgent()
    {
        return mAgent.enabled ? mAgent : null;
    }

    public void DisableNavAgent()
    {
        mAgent.enabled = false;
        Stop();
    }

    /// <summary>During an area change the bodies shrink so the team does not snag.</summary>
    public void NarrowNavAgentCollider()
    {
        mAgent.radius = mDefRadius * mNarrowRate;
    }

    public void SetBackNavAgentCollider()
    {
        mAgent.radius = mDefRadius;
    }

    public void SetSpeed(float iRate)
    {
        mSpeedRate = iRate;
    }

    public void SetRotationSpd(float iRate)
    {
        mRotationRate = iRate;
    }

    public void Move(Vector3 iPoint)
    {
        if (!mAgent.enabled) return;
        mTargetActor = null;
        mTargetPoint = iPoint;
        mIsMoving = true;
    }

    public void Move(Actor iTarget)
    {
        if (!mAgent.enabled || iTarget == null) return;
        mTargetActor = iTarget;
        mIsMoving = true;
    }

    /// <summary>PVP: both teams walk straight at each other until they meet.</summary>
    public void PVPMoveToFight()
    {
        if (!mAgent.enabled) return;
        mTargetActor = null;
        mTargetPoint = transform.position + transform.forward * 100f;
        mIsMoving = true;
    }

    public void Stop()
    {
        mIsMoving = false;
        mIsForceMove = false;
    }

    /// <summary>Stops and turns to face the target.</summary>
    public void Stop(Actor iTarget)
    {
        Stop();
        if (iTarget != null)
        {
            FaceTo(iTarget.transform.position);
        }
    }

    public void Stop(Vector3 iPoint)
    {
        Stop();
        FaceTo(iPoint);
    }

    /// <summary>Thrown back from the direction it faces.</summary>
    public void BeKnockAway()
    {
        mIsMoving = false;
        mTargetActor = null;
        transform.position = transform.position - transform.forward * mKnockAwayDistance;
    }

    /// <summary>A move that was broken off by a control effect goes on.</summary>
    public void ResumeForceMove()
    {
        if (mIsForceMove)
        {
            mIsMoving = true;
            mIsForceMove = false;
        }
    }

    private void FaceTo(Vector3 iPoint)
    {
        Vector3 _dir = iPoint - transform.position;
        _dir.y = 0;
        if (_dir.magnitude > 0.01f)
        {
            transform.forward = _dir.normalized;
        }
    }

    private float GetTimeRate()
    {
        if (mActor != null && mActor.mTimeObject != null)
        {
            return mActor.mTimeObject.fCurrentSpeedPercent / 100f;
        }
        return 1f;
    }

    private void Update()
    {
        if (!mIsMoving) return;
        float _rate = GetTimeRate();
        if (_rate <= 0)
        {
            // Paused: the move goes on when the time group runs again.
            mIsForceMove = true;
            mIsMoving = false;
            return;
        }

        Vector3 _target = mTargetActor != null ? mTargetActor.transform.position : mTargetPoint;
        Vector3 _dir = _target - transform.position;
        _dir.y = 0;
        float _stopDistance = 0.05f;
        if (mTargetActor != null)
        {
            _stopDistance = mActor.GetActorColliderRadius() + mTargetActor.GetActorColliderRadius();
        }
        float _dist = _dir.magnitude;
        if (_dist <= _stopDistance)
        {
            mIsMoving = false;
            return;
        }
        FaceTo(_target);
        float _step = Mathf.Min(_dist - _stopDistance, mAgent.speed * mSpeedRate * _rate * Time.deltaTime);
        transform.position = transform.position + _dir.normalized * _step;
    }
}
