using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle view's common part: the team's hero buttons and the actors' HP bars, the numbers,
/// buff words, skill names, awake names and flow tips over the field, the boss bar, and what
/// every battle view does with BattleCenter's messages (OnUIMessage). Each battle type's view
/// derives from it: built when it starts with its auto and speed switches, closed with the battle,
/// the return key pausing.
/// </summary>
public abstract partial class Battle_BaseUIView : MainUIBase
{
    /// <summary>
    /// The battle speed the player chose (BattleCenter.UI_Speed), kept as its int by
    /// UIPreferecneModule.BattleSpeed, whose default 4 is 1倍速.
    /// </summary>
    public enum eBattleSpeed
    {
        None = 0,
        X1 = 4,
        X2,
        X4,
    }

    private const string mActorHudAID = "CharacterBar_Main";
    private const string mNumberAID = "BattleNumber_Root";
    private const string mBuffTextAID = "BattleBuff_Root";
    private const float mTipShowTime = 1.5f;

    protected BattleCenter mBC;
    protected Actor[] m_Players = new Actor[0];
    protected SkillDetailInfo m_LongPressSkill;
    protected Battle_BuffSubUIView mBuff_SubUI;

    #region UI 物件
    protected GameObject mGlobalEventBtnRoot;
    protected GameObject mGlobalEventBtn;
    protected GameObject mCameraBtn;
    protected GameObject mCameraSetting1;
    protected GameObject mCameraSetting2;
    protected GameObject mCameraSetting3;
    protected GameObject mFaceBtn;
    protected GameObject mFaceList;
    public GameObject MaskOfMove;

    public GameObject AwakeTip;
    public GameObject AwakeTipEnemy;
    public RectTransform AwakeTipBar_Root;
    public Text AwakeName_Text;
    public Text AwakeName_TextBack;
    public Text AwakeNameEnemy_Text;
    public Text AwakeNameEnemy_TextBack;

    public GameObject DeadlyBossModGoj;
    public GameObject TipWordGoj;
    public GameObject Boss_RootGoj;
    public GameObject BossIcon;
    public GameObject BossTalkBar;
    public GameObject BossTalkBarText;
    public Image BossSp;
    public Image BossSlowHp;
    public Image BossHp;
    public Text BossSpNum;

    private GameObject mFlowTip;
    private Text mFlowTipText;
    private GameObject mSkillName;
    private Text mSkillNameText;
    private GameObject mHeroBtnRoot;
    private GameObject[] mHeroBtns = new GameObject[0];
    private Dictionary<Actor, GameObject> mActorHUDs = new Dictionary<Actor, GameObject>();
    private List<GameObject> mPoolObjects = new List<GameObject>();
    #endregion

    #region 數值
    protected float ShowHp;
    protected bool IsSpell = false;
    /// <summary>While set (tutorials, watch mode) the player cannot cast from the buttons.</summary>
    public bool IsForceAuto = false;
    protected float mShowEliteHpTime = 0.5f;
    /// <summary>How much of the boss bar's slow HP drains per step, in 1/10000 of max HP.</summary>
    protected int DeleteHpPers = 50;
    protected Dictionary<Actor, float> mLastShowDmgTime = new Dictionary<Actor, float>();
    protected float mTextGapTime = 0.15f;
    protected float mShowMaxTime = 0.6f;
    protected float preTouchTimeForDragCamera = 0f;
    protected float dragGapTime = 0.3f;
    protected bool mIsNeedShowElite = true;
    protected bool mIsNeedPauseTime = false;
    protected bool mEnemyIsNeedHUD = true;
    protected Color mHeroIconDeadColor = Color.black;
    private bool mIsInitBase = false;
    #endregion

    #region VIP 限制
    /// <summary>The VIP level that opens auto battle.</summary>
    public int VipLimit_Auto { get { return GetOtherSettingValue(eOtherSettings.AutoBattle_EnableVip); } }
    /// <summary>The VIP level that opens double speed.</summary>
    public int VipLimit_X2 { get { return GetOtherSettingValue(eOtherSettings.BattleSpeedUp2_EnableVip); } }
    /// <summary>The VIP level that opens quadruple speed.</summary>
    public int VipLimit_X4 { get { return GetOtherSettingValue(eOtherSettings.BattleSpeedUp4_EnableVip); } }
    #endregion

    #region 自動與速度
    /// <summary>The speed buttons in the order a tap steps through them (X1 → X2 → X4 → X1): the one shown is the speed in use.</summary>
    private static readonly string[] mSpeedBtnNames = { "Btn_X1Speed", "Btn_X2Speed", "Btn_X4Speed" };
    private static readonly eBattleSpeed[] mSpeeds = { eBattleSpeed.X1, eBattleSpeed.X2, eBattleSpeed.X4 };
    private GameObject mAutoOnBtn;
    private GameObject[] mSpeedBtns;
    /// <summary>The run speed of each step (BattleRunSpeedX1/X2/X3, stored scaled by 10000).</summary>
    private float[] mRunSpeeds;

    /// <summary>
    /// The auto and speed buttons of every battle type (the co-battle's view has its own). A tutorial
    /// hides them and runs at X1; otherwise the auto and speed kept for this battle type come back,
    /// what the player's VIP does not open falling back to off and X1.
    /// </summary>
    private void InitAutoAndSpeedBtns()
    {
        GameObject _autoBtn = GetGO("Btn_AutoFight");
        mAutoOnBtn = GetGO("Btn_AutoOn");
        mSpeedBtns = Array.ConvertAll(mSpeedBtnNames, iName => GetGO(iName));
        mRunSpeeds = new float[] { GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX1) / 10000f,
            GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX2) / 10000f, GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX3) / 10000f };
        _autoBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => AutoFightClick(true);
        mAutoOnBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => AutoFightClick(false);
        for (int i = 0; i < mSpeedBtns.Length; i++)
        {
            mSpeedBtns[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, SpeedClick);
        }

        if (GetBC().GetIsTurtorial())
        {
            _autoBtn.SetActive(false);
            mAutoOnBtn.SetActive(false);
            Array.ForEach(mSpeedBtns, iBtn => iBtn.SetActive(false));
            GetBC().BattleUIRunSpeed = mRunSpeeds[0];
            return;
        }
        _autoBtn.SetActive(true);
        SetAutoFight(GetBC().AutoFight && Singleton<PlayerModule>.Ins.vip >= VipLimit_Auto);
        int _speed = Array.IndexOf(mSpeeds, GetBC().UI_Speed);
        SetSpeed(_speed >= 0 && IsSpeedOpen(_speed) ? _speed : 0);
    }

    /// <summary>The buttons answer while the fight goes on and no awake skill plays.</summary>
    private bool IsBattleBtnOn()
    {
        return GetBC().GetBattleState() != BattleState.AfterBattle && GetBC().GetBattleState() != BattleState.Not && !GetBC().GetIsUseAwake();
    }

    private void AutoFightClick(bool iOpen)
    {
        if (!IsBattleBtnOn()) return;
        // Tool battles skip the VIP check.
        if (Singleton<PlayerModule>.Ins.vip < VipLimit_Auto && !GetBC().IsTool())
        {
            HintVipLevel(VipLimit_Auto);
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        SetAutoFight(iOpen);
    }

    private void SetAutoFight(bool iOpen)
    {
        GetBC().AutoFight = iOpen;
        mAutoOnBtn.SetActive(iOpen);
    }

    /// <summary>
    /// A tap on the shown speed steps to the next: X2 below its VIP level is refused with a hint,
    /// X4 below its VIP level wraps back to X1.
    /// </summary>
    private void SpeedClick(bool iBtnStatus, int iIndex)
    {
        if (!IsBattleBtnOn()) return;
        int _next = (iIndex + 1) % mSpeeds.Length;
        if (!IsSpeedOpen(_next) && !GetBC().IsTool())
        {
            if (mSpeeds[_next] == eBattleSpeed.X2)
            {
                HintVipLevel(VipLimit_X2);
                return;
            }
            _next = 0;
        }
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        SetSpeed(_next);
    }

    private void HintVipLevel(int iVip)
    {
        HintViewMessge(string.Format(GetGameText(eGameText.DialogSentence.message_vip_not_enough_lv), iVip.ToString()));
    }

    private bool IsSpeedOpen(int iIndex)
    {
        return mSpeeds[iIndex] == eBattleSpeed.X1 || Singleton<PlayerModule>.Ins.vip >= (mSpeeds[iIndex] == eBattleSpeed.X2 ? VipLimit_X2 : VipLimit_X4);
    }

    /// <summary>The battle runs at the step's speed, kept for the next battle of this type (BattleCenter.UI_Speed).</summary>
    private void SetSpeed(int iIndex)
    {
        GetBC().SetTimeScale(mRunSpeeds[iIndex], true);
        GetBC().UI_Speed = mSpeeds[iIndex];
        for (int i = 0; i < mSpeedBtns.Length; i++)
        {
            mSpeedBtns[i].SetActive(i == iIndex);
        }
    }
    #endregion

    #region 戰鬥介面
    private bool mIsPause = false;

    /// <summary>Whether the battle type's view shows the elite (boss) bar.</summary>
    protected virtual bool NeedEliteBar { get { return true; } }

    /// <summary>
    /// A battle type's view (the co-battle's has its own): built when it starts, following the
    /// battle each frame, and closed with the battle.
    /// </summary>
    void Start()
    {
        SetNeedEliteBar(NeedEliteBar);
        InitBase(() =>
        {
            GetBC().AddEndBattleEvent(CloseWithTheBattle);
            GetBC().HideEnemyInit();
            InitAutoAndSpeedBtns();
        });
    }

    void Update()
    {
        if (!GetIsCanUpdate()) return;
        NeedUpdate();
    }

    private void CloseWithTheBattle()
    {
        DesrtoyUIView_MySelf();
    }

    public override void OnCreateUISend(params object[] iObjects)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>The return key pauses and resumes the fight.</summary>
    public override void OnEscKeyCalled()
    {
        if (GetBC() == null || GetBC().GetBattleState() != BattleState.Fighting || GetBC().GetIsUseAwake()) return;
        mIsPause = !mIsPause;
        GetBC().SetIsPause(mIsPause);
        GetBC().SetTimeScale(mIsPause ? 0f : GetBC().BattleUIRunSpeed, true);
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Builds the common battle UI on the loaded view, tells the battle the UI is there, brings the
    /// view in (UIInitEnd) and then hands on to the view's own part (iCallBack).
    /// </summary>
    public virtual void InitBase(Action iCallBack = null)
    {
        mBC = Singleton<BattleCenter>.Ins;
        m_Players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
        if (m_Players == null)
        {
            m_Players = new Actor[0];
        }
        mLastShowDmgTime = new Dictionary<Actor, float>();

        GameObject _root = gameObject;
        MaskOfMove = GetGO("MaskOfMove");
        mFlowTip = GetGO("FlowTip_Root");
        mFlowTipText = GetText(mFlowTip);
        mSkillName = GetGO("SkillName_Root");
        mSkillNameText = GetText(mSkillName);
        if (mFlowTip != null) mFlowTip.SetActive(false);
        if (mSkillName != null) mSkillName.SetActive(false);

        if (GetGO("AwakeTip_Root") != null)
        {
            InitAwakeTip();
        }
        if (GetGO("DeadlyBossMod_Root") != null)
        {
            InitEliteInfo();
        }
        else
        {
            mIsNeedShowElite = false;
        }
        if (GetGO("BattleCamera") != null)
        {
            InitCameraBtn(_root);
        }
        if (GetGO("GlobalEventBtn") != null)
        {
            InitGlobalEventBtn(_root);
        }
        if (GetGO("FaceBtn") != null && GetGO("FaceList") != null)
        {
            InitCoBattleChatBtn(_root);
        }
        if (GetGO("SkillInfo") != null)
        {
            InitSkillDetailInfo(_root);
        }
        InitHeroBtns();

        mIsInitBase = true;
        mBC.IsLoadBattleUI = true;
        UIInitEnd();

        if (iCallBack != null)
        {
            iCallBack();
        }
    }

    /// <summary>
    /// One button per hero: a tap casts its active skill, a swipe up its awake skill, a long press
    /// shows its skills.
    /// </summary>
    private void InitHeroBtns()
    {
        mHeroBtnRoot = GetGO("HeroBtn_Root");
        mHeroBtns = new GameObject[m_Players.Length];
        if (mHeroBtnRoot == null)
        {
            return;
        }
        for (int i = 0; i < m_Players.Length && i < mHeroBtnRoot.transform.childCount; i++)
        {
            mHeroBtns[i] = mHeroBtnRoot.transform.GetChild(i).gameObject;
            mHeroBtns[i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(i, UI_UseSkill, "1");
        }
    }

    private Text GetText(GameObject iGo)
    {
        if (iGo == null) return null;
        Text _text = iGo.GetComponent<Text>();
        return _text != null ? _text : iGo.GetComponentInChildren<Text>();
    }

    /// <summary>The view follows the battle once it is built and until the battle is over.</summary>
    public bool GetIsCanUpdate()
    {
        return mIsInitBase && mBC != null && mBC.GetBattleState() != BattleState.BeforeBattle;
    }

    /// <summary>
    /// Each frame: the heroes' buttons (dead heroes greyed), the actors' HP bars and the boss bar.
    /// </summary>
    public virtual void NeedUpdate()
    {
        for (int i = 0; i < m_Players.Length && i < mHeroBtns.Length; i++)
        {
            if (mHeroBtns[i] == null || m_Players[i] == null) continue;
            Image _icon = mHeroBtns[i].GetComponent<Image>();
            if (_icon != null)
            {
                _icon.color = m_Players[i].IsDead ? mHeroIconDeadColor : Color.white;
            }
        }

        foreach (var _pair in mActorHUDs)
        {
            if (_pair.Key == null || _pair.Value == null) continue;
            Image _bar = _pair.Value.GetComponentInChildren<Image>();
            if (_bar != null && _pair.Key.actorData != null && _pair.Key.actorData.MaxHP > 0)
            {
                _bar.fillAmount = (float)_pair.Key.actorData.Hp / _pair.Key.actorData.MaxHP;
            }
        }

        if (mIsNeedShowElite && Boss_RootGoj != null)
        {
            Actor _boss = GetBoss();
            if (_boss != null)
            {
                SetBossBarStatic(_boss);
            }
        }
    }

    private Actor GetBoss()
    {
        Actor[] _enemys = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Enemy, eTargetTeam.Our);
        if (_enemys == null) return null;
        foreach (Actor _enemy in _enemys)
        {
            if (_enemy != null && _enemy.memberData.EliteData != null && _enemy.memberData.EliteData.eliteDisplay >= 1)
            {
                return _enemy;
            }
        }
        return null;
    }
    #endregion

    #region 戰鬥訊息
    /// <summary>
    /// The messages of BattleCenter.SendMsgToUI: the first value is the event, the rest its values.
    /// </summary>
    public override void OnUIMessage(params object[] _Object)
    {
        if (_Object == null || _Object.Length == 0) return;
        switch ((eBattleShowEventType)_Object[0])
        {
            case eBattleShowEventType.Number:
                CreatBattleNumberTextOnUI((Actor)_Object[1], (BattleNumberType)_Object[2], _Object[3].ToString(),
                    _Object.Length >= 5 ? (eAttributes)_Object[4] : eAttributes.None,
                    _Object.Length >= 6 ? (bool)_Object[5] : false);
                break;
            case eBattleShowEventType.BuffText:
                CreatBattleBuffTextOnUI((Actor)_Object[1], (string)_Object[2], (bool)_Object[3]);
                break;
            case eBattleShowEventType.SkillName:
                SetAndShowSkillName((SkillData_Catch)_Object[1], (Actor)_Object[2]);
                break;
            case eBattleShowEventType.CloseSkillName:
                CloseSkillName((Actor)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.BattleBarrage:
                CreatBattleBarrage((Actor)_Object[1]);
                break;
            case eBattleShowEventType.ShowBreakBar:
                HUDShowSpellBreak((Actor)_Object[1]);
                break;
            case eBattleShowEventType.ShowFlowTip:
                ShowFlowTip(_Object);
                break;
            case eBattleShowEventType.AwakeName:
                if ((eBattleTeam)_Object[3] == eBattleTeam.T_Player)
                    ShowAwakeName_Player((int)_Object[1], (bool)_Object[2]);
                else ShowAwakeName_Enemy((int)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.AwakeTip:
                ShowAwakeTip((int)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.ControlUI:
                ControlUIInOut(_Object);
                break;
            case eBattleShowEventType.CloseActorHUD:
                CloseActorHUD(_Object);
                break;
            case eBattleShowEventType.RemoveActorHUD:
                RemoveActorHUD(_Object);
                break;
            case eBattleShowEventType.ShowDialog:
                ShowActorDialog(_Object[1].ToString(), (Actor)_Object[2]);
                break;
            case eBattleShowEventType.AddTeachBtn:
                AddTeachBtn((int)_Object[1], _Object[2].ToString());
                break;
            case eBattleShowEventType.ClearObjectPool:
                ClearPoolObject();
                break;
            case eBattleShowEventType.AddAwakeTeachBtn:
                AddAwakeTeachBtn((int)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.ShowCounterIcon:
                SetCounterStatus((Actor)_Object[1], (eCounterIconStatus)_Object[2]);
                break;
            case eBattleShowEventType.ShowComboUIEffect:
                ShowComboUIEffect((TimeToEffect)_Object[1], (int)_Object[2]);
                break;
            case eBattleShowEventType.ShowInterupUIEffect:
                ShowInterupUIEffect();
                break;
        }
    }

    /// <summary>A number over the actor (damage, heal, miss), shown for a moment.</summary>
    protected void DoBattleNumberTextOnUI(Actor iTarget, BattleNumberType iType, string iValue, eAttributes iEleType = eAttributes.None, bool iNeedEleEffect = false)
    {
        if (iTarget == null) return;
        string _text = iType == BattleNumberType.Miss ? "Miss" : iValue;
        ShowWordOver(iTarget, mNumberAID, _text);
    }

    protected void CreatBattleBuffTextOnUI(Actor iTarget, string iWord, bool iIsBuff)
    {
        ShowWordOver(iTarget, mBuffTextAID, iWord);
    }

    /// <summary>Puts a word over the actor's head from the asset and takes it away after a moment.</summary>
    private void ShowWordOver(Actor iTarget, string iAssetID, string iWord)
    {
        if (iTarget == null) return;
        UnityEngine.Object _asset = Singleton<AssetCreatorModule>.Ins.LoadForBattle(iAssetID);
        GameObject _go = _asset != null ? Instantiate(_asset as GameObject) : new GameObject(iAssetID);
        Utility.AddChild(_go, gameObject);
        Text _text = GetText(_go);
        if (_text != null)
        {
            _text.text = iWord;
        }
        mPoolObjects.Add(_go);
        Destroy(_go, mTipShowTime);
    }

    protected void SetAndShowSkillName(SkillData_Catch iSkill, Actor iActor)
    {
        if (mSkillName == null || iSkill == null) return;
        if (mSkillNameText != null) mSkillNameText.text = iSkill.skillName;
        mSkillName.SetActive(true);
    }

    protected void CloseSkillName(Actor iActor, bool iIsForce)
    {
        if (mSkillName != null) mSkillName.SetActive(false);
    }

    /// <summary>A cheer over the actor (battle barrage), by chance of the battle setting.</summary>
    protected void CreatBattleBarrage(Actor iActor)
    {
        if (iActor == null || mBC == null || !mBC.OpenBattleBarrage) return;
        if (UnityEngine.Random.Range(0f, 100f) < mBC.ShowBattleBarageChance)
        {
            ShowWordOver(iActor, mBuffTextAID, iActor.memberData.RoleName);
        }
    }

    /// <summary>The actor's cast is broken: its bar shows the break.</summary>
    protected void HUDShowSpellBreak(Actor iActor)
    {
        ShowWordOver(iActor, mBuffTextAID, "Break");
    }

    protected void ShowFlowTip(object[] iObject)
    {
        if (mFlowTip == null || iObject.Length < 2) return;
        BattleFlowTipType _type = (BattleFlowTipType)iObject[1];
        if (mFlowTipText != null) mFlowTipText.text = _type.ToString();
        mFlowTip.SetActive(true);
        StopCoroutine("HideFlowTip");
        StartCoroutine("HideFlowTip");
    }

    private IEnumerator HideFlowTip()
    {
        yield return new WaitForSeconds(mTipShowTime);
        if (mFlowTip != null) mFlowTip.SetActive(false);
    }

    protected void ShowAwakeName_Player(int iSeat, bool iShow)
    {
        ShowAwakeName(AwakeTip, AwakeName_Text, AwakeName_TextBack, iSeat < m_Players.Length ? m_Players[iSeat] : null, iShow);
    }

    protected void ShowAwakeName_Enemy(int iSeat, bool iShow)
    {
        Actor[] _enemys = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Enemy, eTargetTeam.Our);
        Actor _actor = null;
        if (_enemys != null)
        {
            foreach (Actor _enemy in _enemys)
            {
                if (_enemy != null && _enemy.actorData.SeatNumber == iSeat) _actor = _enemy;
            }
        }
        ShowAwakeName(AwakeTipEnemy, AwakeNameEnemy_Text, AwakeNameEnemy_TextBack, _actor, iShow);
    }

    private void ShowAwakeName(GameObject iTip, Text iName, Text iNameBack, Actor iActor, bool iShow)
    {
        if (iTip == null) return;
        if (iShow && iActor != null && iActor.memberData.ActorSkills[(int)SkillEnum.eSkillType.awake] != null)
        {
            string _name = iActor.memberData.ActorSkills[(int)SkillEnum.eSkillType.awake].SkillData.skillName;
            if (iName != null) iName.text = _name;
            if (iNameBack != null) iNameBack.text = _name;
        }
        iTip.SetActive(iShow);
    }

    /// <summary>The awake hint on a hero's button: its awake skill can be cast now.</summary>
    protected void ShowAwakeTip(int iSeat, bool iShow)
    {
        if (iSeat < 0 || iSeat >= mHeroBtns.Length || mHeroBtns[iSeat] == null) return;
        Transform _tip = mHeroBtns[iSeat].transform.Find("AwakeTip");
        if (_tip != null) _tip.gameObject.SetActive(iShow);
    }

    /// <summary>The battle UI slides out (awake, end) or back in; in watch mode it stays out.</summary>
    protected void ControlUIInOut(object[] iObject)
    {
        eControlBattleUI _type = (eControlBattleUI)iObject[1];
        bool _watch = iObject.Length > 2 && iObject[2] is bool && (bool)iObject[2];
        bool _show = _type != eControlBattleUI.UI_Out && !_watch;
        if (mHeroBtnRoot != null) mHeroBtnRoot.SetActive(_show);
        if (MaskOfMove != null) MaskOfMove.SetActive(_show);
    }

    private GameObject GetActorHUD(Actor iActor)
    {
        if (iActor == null) return null;
        GameObject _hud;
        if (!mActorHUDs.TryGetValue(iActor, out _hud) || _hud == null)
        {
            if (iActor.actorData.TeamType == eBattleTeam.T_Enemy && !mEnemyIsNeedHUD) return null;
            UnityEngine.Object _asset = Singleton<AssetCreatorModule>.Ins.LoadForBattle(mActorHudAID);
            _hud = _asset != null ? Instantiate(_asset as GameObject) : new GameObject(mActorHudAID);
            Utility.AddChild(_hud, gameObject);
            mActorHUDs[iActor] = _hud;
        }
        return _hud;
    }

    /// <summary>Hides the HP bar of the actor given (iObject[1]), or of every actor.</summary>
    protected void CloseActorHUD(object[] iObject)
    {
        Actor _actor = iObject.Length > 1 ? iObject[1] as Actor : null;
        foreach (var _pair in mActorHUDs)
        {
            if (_pair.Value != null && (_actor == null || _pair.Key == _actor))
            {
                _pair.Value.SetActive(false);
            }
        }
    }

    protected void RemoveActorHUD(object[] iObject)
    {
        Actor _actor = iObject.Length > 1 ? iObject[1] as Actor : null;
        if (_actor == null) return;
        GameObject _hud;
        if (mActorHUDs.TryGetValue(_actor, out _hud))
        {
            if (_hud != null) Destroy(_hud);
            mActorHUDs.Remove(_actor);
        }
    }

    /// <summary>A line the actor says (tutorial and boss talk).</summary>
    protected void ShowActorDialog(string iText, Actor iActor)
    {
        if (BossTalkBar != null && iActor != null && iActor == GetBoss())
        {
            Text _text = GetText(BossTalkBarText);
            if (_text != null) _text.text = iText;
            BossTalkBar.SetActive(true);
            return;
        }
        ShowWordOver(iActor, mBuffTextAID, iText);
    }

    /// <summary>The tutorial points at a hero's button.</summary>
    protected void AddTeachBtn(int iSeat, string iText)
    {
        if (iSeat < 0 || iSeat >= mHeroBtns.Length || mHeroBtns[iSeat] == null) return;
        Transform _teach = mHeroBtns[iSeat].transform.Find("TeachBtn");
        if (_teach != null)
        {
            _teach.gameObject.SetActive(true);
            Text _text = GetText(_teach.gameObject);
            if (_text != null) _text.text = iText;
        }
    }

    protected void AddAwakeTeachBtn(int iSeat, bool iShow)
    {
        ShowAwakeTip(iSeat, iShow);
    }

    protected void ClearPoolObject()
    {
        foreach (GameObject _go in mPoolObjects)
        {
            if (_go != null) Destroy(_go);
        }
        mPoolObjects.Clear();
    }

    /// <summary>The counter mark over the actor while its counter can be answered.</summary>
    protected void SetCounterStatus(Actor iActor, eCounterIconStatus iStatus)
    {
        GameObject _hud = GetActorHUD(iActor);
        if (_hud == null) return;
        Transform _icon = _hud.transform.Find("CounterIcon");
        if (_icon != null) _icon.gameObject.SetActive(iStatus != eCounterIconStatus.None);
    }

    protected void ShowComboUIEffect(TimeToEffect iEffect, int iDmg)
    {
        if (iEffect == null) return;
        ShowWordOver(iEffect.TargetActor, mNumberAID, "Combo " + iDmg);
    }

    protected void ShowInterupUIEffect()
    {
        if (mFlowTip == null) return;
        if (mFlowTipText != null) mFlowTipText.text = "Interrupt";
        mFlowTip.SetActive(true);
        StopCoroutine("HideFlowTip");
        StartCoroutine("HideFlowTip");
    }

    /// <summary>A hero cast its active skill from its button: the button shows the cooldown.</summary>
    protected void SetActorActiveUI(Actor iActor)
    {
        SetHeroBtnMark(iActor, "ActiveMask", true);
    }

    protected void SetActorAwakeUI(Actor iActor)
    {
        SetHeroBtnMark(iActor, "AwakeTip", false);
    }

    private void SetHeroBtnMark(Actor iActor, string iName, bool iShow)
    {
        int _seat = Array.IndexOf(m_Players, iActor);
        if (_seat < 0 || _seat >= mHeroBtns.Length || mHeroBtns[_seat] == null) return;
        Transform _mark = mHeroBtns[_seat].transform.Find(iName);
        if (_mark != null) _mark.gameObject.SetActive(iShow);
    }
    #endregion
}
