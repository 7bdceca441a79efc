using UnityEngine;

/// <summary>
/// The performance camera of world boss and Yimo fights: it shakes on the boss's heavy hits and
/// plays the camera moves that the boss's animation events name, on itself or on the boss's
/// local camera.
/// </summary>
public class GlobalCameraCtrl : MonoBehaviour
{
    private const float mShakeTime = 0.3f;
    private const float mShakePower = 0.2f;

    public Camera ThisCamera;
    private Animator mAnimator;
    private Animator mLocalAnimator;
    private Vector3 mBasePosition;
    private float mShakeEndTime = -1f;

    private void Awake()
    {
        ThisCamera = GetComponent<Camera>();
        mAnimator = GetComponent<Animator>();
        mBasePosition = transform.localPosition;
    }

    public void ShakeCamera(int iIndex = 0)
    {
        mBasePosition = transform.localPosition;
        mShakeEndTime = Time.time + mShakeTime * (iIndex + 1);
    }

    public void StopShake()
    {
        if (mShakeEndTime > 0)
        {
            transform.localPosition = mBasePosition;
        }
        mShakeEndTime = -1f;
    }

    public void PlayAnimaOnCamera(string iState)
    {
        if (mAnimator != null)
        {
            mAnimator.CrossFadeInFixedTime(iState, 0.1f);
        }
    }

    /// <summary>The boss's own camera under this one plays the move.</summary>
    public void PlayAnimaOnLocalCamera(string iState)
    {
        if (mLocalAnimator == null)
        {
            foreach (Animator _ani in GetComponentsInChildren<Animator>())
            {
                if (_ani != mAnimator)
                {
                    mLocalAnimator = _ani;
                    break;
                }
            }
        }
        if (mLocalAnimator != null)
        {
            mLocalAnimator.CrossFadeInFixedTime(iState, 0.1f);
        }
    }

    private void LateUpdate()
    {
        if (mShakeEndTime < 0)
        {
            return;
        }
        if (Time.time < mShakeEndTime)
        {
            transform.localPosition = mBasePosition + new Vector3(Random.Range(-mShakePower, mShakePower), Random.Range(-mShakePower, mShakePower), 0f);
        }
        else
        {
            StopShake();
        }
    }
}
