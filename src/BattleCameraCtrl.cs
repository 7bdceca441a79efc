using System;
using UnityEngine;

/// <summary>
/// The battle camera: follows the player team from one of three angles (the player's setting),
/// leans in on an actor for a skill close-up, masks the field during special skills, shakes on
/// heavy hits and lets the player drag it sideways. Init makes the team's stand formation
/// (ChangeAreaFormation) that follows the camera, then hands on to the member setup.
/// </summary>
public class BattleCameraCtrl : MonoBehaviour
{
    private const string mFollowObjAID = "CameraFollowObj";
    private const string mFormationAID = "ChangeAreaFormation";
    private const int mAngleCount = 3;
    private const float mShakeTime = 0.3f;
    private const float mShakePower = 0.2f;
    private const float mDragLimit = 5f;
    private const float mSmoothRate = 3f;

    private static readonly Vector3[] mAngleOffsets = new Vector3[]
    {
        new Vector3(0f, 8f, -10f),
        new Vector3(6f, 7f, -8f),
        new Vector3(0f, 14f, -4f),
    };

    public Camera ThisCamera;
    private Transform mFollowObj;
    private Actor mTopFollowActor;
    private bool mIsOpen = false;
    private bool mIsSmooth = false;
    private bool mIsMaskOn = false;
    private int mCullingMask = -1;
    private float mShakeEndTime = -1f;
    private float mDragOffset = 0f;

    public void Init(Action iCallBack)
    {
        ThisCamera = GetComponent<Camera>();
        BattleCenter _bc = Singleton<BattleCenter>.Ins;

        GameObject _follow = CreateFromAsset(mFollowObjAID);
        mFollowObj = _follow.transform;
        mFollowObj.SetParent(_bc.BattleResRoot);

        Singleton<ActorController>.Ins.ChangeAreaFormation = CreateFormation(mFollowObj);

        // World boss and Yimo fights also have the performance camera of the boss, and the
        // formation their NPCs stand in, where the fight is.
        if (_bc.IsGlobalFight || _bc.thisBattleType == eBattleType.YiMoBattle)
        {
            _bc.OtherBattleCamera = gameObject.AddComponent<GlobalCameraCtrl>();
            Singleton<ActorController>.Ins.NPCFormation = CreateFormation(_bc.BattleResRoot);
        }

        if (iCallBack != null)
        {
            iCallBack();
        }
    }

    private BattleFormation CreateFormation(Transform iParent)
    {
        GameObject _formationGo = CreateFromAsset(mFormationAID);
        _formationGo.transform.SetParent(iParent);
        _formationGo.transform.localPosition = Vector3.zero;
        BattleFormation _formation = _formationGo.GetComponent<BattleFormation>();
        if (_formation == null)
        {
            _formation = _formationGo.AddComponent<BattleFormation>();
        }
        return _formation;
    }

    private GameObject CreateFromAsset(string iAssetID)
    {
        UnityEngine.Object _asset = Singleton<AssetCreatorModule>.Ins.LoadForBattle(iAssetID);
        GameObject _go = _asset != null ? Instantiate(_asset as GameObject) : null;
        if (_go == null)
        {
            _go = new GameObject(iAssetID);
        }
        _go.name = iAssetID;
        return _go;
    }

    public int GetCameraAngleNum()
    {
        return Mathf.Clamp(Singleton<UIPreferecneModule>.Ins.Battle_CameraAngleSetting, 0, mAngleCount - 1);
    }

    public void SwitchCameraAngle()
    {
        AutoSetCameraAngle((GetCameraAngleNum() + 1) % mAngleCount);
    }

    public void AutoSetCameraAngle(int iNum)
    {
        Singleton<UIPreferecneModule>.Ins.Battle_CameraAngleSetting = Mathf.Clamp(iNum, 0, mAngleCount - 1);
        mDragOffset = 0f;
    }

    public void OpenBattleCamera()
    {
        mIsOpen = true;
        if (ThisCamera != null)
        {
            ThisCamera.enabled = true;
        }
    }

    public void SetTargetOnSmooth()
    {
        mIsSmooth = true;
    }

    /// <summary>
    /// Masks the field for a special skill (only the skill layer shows) or takes the mask off.
    /// </summary>
    public void SkillMaskCtrl(bool iOpen, bool iIsActive = false, Actor iActor = null, bool iIsAwake = false, bool iIsChangeMask = false, int iCullingMask = -1)
    {
        mIsMaskOn = iOpen;
        if (iIsChangeMask)
        {
            mCullingMask = iCullingMask;
        }
        else if (!iOpen)
        {
            mCullingMask = -1;
        }
        if (ThisCamera != null)
        {
            ThisCamera.cullingMask = mCullingMask;
        }
        if (iOpen && iActor != null)
        {
            mTopFollowActor = iActor;
        }
    }

    /// <summary>
    /// Leans in on the actor for its skill (iNeed), or goes back to the team (null or false).
    /// </summary>
    public void NeedTopFollow(Actor iActor, bool iNeed = false)
    {
        mTopFollowActor = (iActor != null && iNeed) ? iActor : null;
    }

    public void ShakeCamera(int iIndex = 0)
    {
        mShakeEndTime = Time.time + mShakeTime * (iIndex + 1);
    }

    public void StopShake()
    {
        mShakeEndTime = -1f;
    }

    /// <summary>
    /// True when the camera has reached the team again (a wave change waits for it).
    /// </summary>
    public bool CheckCameraPosition()
    {
        return Vector3.Distance(transform.position, GetWantPosition()) < 0.5f;
    }

    public void StartDragCamera()
    {
        mIsSmooth = true;
    }

    public void CameraHorizontalCtrl(float iDelta)
    {
        mDragOffset = Mathf.Clamp(mDragOffset + iDelta, -mDragLimit, mDragLimit);
    }

    public void CameraGoBackDefault()
    {
        mDragOffset = 0f;
    }

    private Vector3 GetTeamCenter()
    {
        Actor[] _team = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        Vector3 _sum = Vector3.zero;
        int _count = 0;
        if (_team != null)
        {
            for (int i = 0; i < _team.Length; i++)
            {
                if (_team[i] != null && !_team[i].IsDead)
                {
                    _sum += _team[i].transform.position;
                    _count++;
                }
            }
        }
        return _count > 0 ? _sum / _count : (mFollowObj != null ? mFollowObj.position : Vector3.zero);
    }

    private Vector3 GetWantPosition()
    {
        Vector3 _center = mTopFollowActor != null ? mTopFollowActor.transform.position : GetTeamCenter();
        return _center + mAngleOffsets[GetCameraAngleNum()] * (mTopFollowActor != null ? 0.5f : 1f) + new Vector3(mDragOffset, 0f, 0f);
    }

    private void LateUpdate()
    {
        if (mFollowObj != null)
        {
            mFollowObj.position = GetTeamCenter();
        }
        if (!mIsOpen)
        {
            return;
        }
        Vector3 _want = GetWantPosition();
        transform.position = mIsSmooth ? Vector3.Lerp(transform.position, _want, Mathf.Clamp01(Time.deltaTime * mSmoothRate)) : _want;
        if (Time.time < mShakeEndTime)
        {
            transform.position += new Vector3(UnityEngine.Random.Range(-mShakePower, mShakePower), UnityEngine.Random.Range(-mShakePower, mShakePower), 0f);
        }
    }
}
