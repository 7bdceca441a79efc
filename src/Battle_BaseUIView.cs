/*
 * Builds and runs parts of the battle screen. The Init methods find child objects by name, clone
 * templates and attach click handlers for the awake banners, camera angle buttons, world-event
 * skill button, co-battle chat icons, long-press skill panel and elite boss bar. Player input
 * flows from those handlers and the drag and tap callbacks into cost and state checks. When the
 * checks pass, it goes on to BattleCenter and ActorController calls that cast active or awake
 * skills. Most decisions read shared state from the BattleCenter singleton, the mBC field and the
 * m_Players array, and floating damage numbers are spaced per target through a dictionary of next
 * allowed display times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Battle_BaseUIView : MainUIBase
{
    private void InitAwakeTip()
    {
        // Both banners are parented under this root; when it is missing, neither banner is created
        // and their fields stay unset.
        GameObject awakeTipForBlock = GetGO("AwakeTip_Root");
        if (awakeTipForBlock == null)
        {
            Debug.LogError("AwakeTip == NULL~!! 請檢查");
            return;
        }

        UnityEngine.Object go = Singleton<AssetCreatorModule>.Ins.LoadForBattle("AwakeTip");
        // The clone is spawned far from the visible area, then hidden and fitted to the root, so
        // it is not seen at its spawn point.
        AwakeTip = UnityEngine.Object.Instantiate(go, new Vector3(2000f, 2000f, 2000f), Quaternion.identity) as GameObject;
        if (AwakeTip != null)
        {
            AwakeTip.SetActive(false);
            Utility.AddChild_Stretch(AwakeTip, awakeTipForBlock,true);
            // Only the player banner looks up a bar RectTransform; the enemy banner fills just its
            // name texts.
            AwakeTipBar_Root = GetGO(AwakeTip.transform, "AwakeTipBar_Root").GetComponent<RectTransform>();
            AwakeName_Text = GetGO(AwakeTip.transform, "AwakeName_Text").GetComponent<Text>();
            // The back text is optional in the prefab, so its field is assigned only when the
            // child exists.
            if (GetGO(AwakeTip.transform, "AwakeName_TextBack") != null)
            {
                AwakeName_TextBack = GetGO(AwakeTip.transform, "AwakeName_TextBack").GetComponent<Text>();
            }
        }

        UnityEngine.Object goEnemy = Singleton<AssetCreatorModule>.Ins.LoadForBattle("AwakeTipEnemy");
        AwakeTipEnemy = UnityEngine.Object.Instantiate(goEnemy, new Vector3(2000f, 2000f, 2000f), Quaternion.identity) as GameObject;
        if (AwakeTipEnemy != null)
        {
            AwakeTipEnemy.SetActive(false);
            Utility.AddChild_Stretch(AwakeTipEnemy, awakeTipForBlock,true);
            AwakeNameEnemy_Text = GetGO(AwakeTipEnemy.transform, "AwakeName_Text").GetComponent<Text>();
            if (GetGO(AwakeTipEnemy.transform, "AwakeName_TextBack") != null)
            {
                AwakeNameEnemy_TextBack = GetGO(AwakeTipEnemy.transform, "AwakeName_TextBack").GetComponent<Text>();
            }
        }
    }

    private void InitCameraBtn(GameObject iGo)
    {
        if (iGo == null)
        {
            return;
        }

        mCameraBtn = GetGO(iGo.transform, "BattleCamera");
        if (mCameraBtn != null)
        {
            // Global fights and YiMoBattle hide the camera selector entirely, so the three setting
            // buttons are never looked up or wired in those modes.
            if (Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
            {
                mCameraBtn.SetActive(false);
            }
            else
            {
                mCameraBtn.SetActive(true);
                mCameraSetting1 = GetGO(mCameraBtn.transform, "Btn_Camera1");
                mCameraSetting2 = GetGO(mCameraBtn.transform, "Btn_Camera2");
                mCameraSetting3 = GetGO(mCameraBtn.transform, "Btn_Camera3");

                // The visible button is chosen from the camera's current angle before any click,
                // so the selector starts in step with the camera.
                int num = Singleton<BattleCenter>.Ins.BattleCamera.GetCameraAngleNum();
                SetCameraNumStatus(num);

                // All three buttons share one handler; since only one is visible at a time, any
                // click advances the angle and SwitchCameraNum swaps which button shows.
                mCameraSetting1.AddComponent<BtnClickEvent>().OnBtnClickCall = SwitchCameraNum;
                mCameraSetting2.AddComponent<BtnClickEvent>().OnBtnClickCall = SwitchCameraNum;
                mCameraSetting3.AddComponent<BtnClickEvent>().OnBtnClickCall = SwitchCameraNum;
            }
        }
    }
    private void InitGlobalEventBtn(GameObject iGo)
    {
        if (iGo == null)
        {
            return;
        }

        mGlobalEventBtnRoot = GetGO(iGo.transform, "GlobalEventBtn");

        // The world-event button is shown only in global fights that are neither CoBattle nor
        // YiMoBattle; every other case hides the root and returns.
        if(!Singleton<BattleCenter>.Ins.IsGlobalFight || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            mGlobalEventBtnRoot.SetActive(false);
            return;
        }
        
        if (mGlobalEventBtnRoot != null)
        {
            if (!Singleton<BattleCenter>.Ins.IsGlobalFight)
            {
                mGlobalEventBtnRoot.SetActive(false);
            }
            else
            {
                mGlobalEventBtnRoot.SetActive(true);
                mGlobalEventBtn = GetGO(mGlobalEventBtnRoot.transform, "SkillRoot");

                // Clicking the skill root tries to cast the global NPC's active skill through
                // CastGlobalEvent.
                mGlobalEventBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = CastGlobalEvent;

                // The icon prefab is created from the configured global skill's icon and attached
                // under the skill root when the callback runs.
                Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(
                    Singleton<BattleCenter>.Ins.Global_UseSkill.skillIcon,
                    iSkillIcon =>
                    {
                        if (iGo != null)
                        {
                            Utility.AddChild(iSkillIcon, mGlobalEventBtn);
                        }
                    }
                    );
            }
        }
    }

    private void InitCoBattleChatBtn(GameObject iGo)
    {
        // The face list always starts hidden; the face button opens it and picking an icon closes
        // it again.
        mFaceBtn = GetGO(iGo.transform, "FaceBtn");
        mFaceList = GetGO(iGo.transform, "FaceList");

        mFaceList.SetActive(false);

        // Outside CoBattle the chat button is hidden and no icons are built.
        if (Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.CoBattle)
        {
            mFaceBtn.SetActive(false);
            return;
        }

        // The chat group ID comes from the battle settings and selects which rows of the chat icon
        // table are listed; a missing or empty list hides the button.
        int chatGroupID =
        Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.CoBattleChatGroup);

        List<CoBattleChatData> dataList =
        Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<CoBattleChatData>>(ExcelEnum.CoBattleChatData.chatGroup, chatGroupID);
        if (dataList == null || dataList.Count == 0)
        {
            Debug.LogError("聊天群組ICON為空~!! 請大可檢察~!!");
            mFaceBtn.SetActive(false);
            return;
        }

        GameObject faceCopy = GetGO(mFaceList.transform, "IconCopy");

        GameObject iconList = GetGO(mFaceList.transform, "IconList");

        for (int i = 0; i < dataList.Count; i++)
        {

            // One clone of the IconCopy template is made per configured icon and placed under
            // IconList.
            GameObject clone = GameObject.Instantiate(faceCopy);

            if (i == 0)
            {
                Utility.AddChild_OnlyMe(clone, iconList);
            }
            else
            {
                Utility.AddChild(clone, iconList);
            }

            GameObject iconRoot = GetGO(clone.transform,"IconRoot");

            // The ID is copied into a local inside the loop so each click handler captures its own
            // icon's ID rather than the shared loop index, which would have moved on by the time
            // the callback runs.
            int chatIconID = dataList[i].chatIconID;

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(
                dataList[i].chatIcon,
                iChatGo =>
                {
                    if (iChatGo != null)
                    {
                        Utility.AddChild(iChatGo, iconRoot);
                        // The handler receives the captured chatIconID as its custom value; it
                        // logs that value and closes the face list.
                        ExtendFunction.GetorAddComponent<BtnClickEvent>(iconRoot).SetBtnClick_CallWithCustomObj(chatIconID, ((iStatus,iNum)=> {
                            Debug.Log("Send ChatIcon = " + iNum);
                            mFaceList.SetActive(false);
                        }));
                    }
                });
        }

        mFaceBtn.SetActive(true);
        // GetorAddComponent reuses any BtnClickEvent already on the face button, and assigning
        // OnBtnClickCall replaces an earlier handler.
        var btnEvent = ExtendFunction.GetorAddComponent<BtnClickEvent>(mFaceBtn);
        btnEvent.OnBtnClickCall = () =>
        {
            if (mFaceList != null)
            {
                mFaceList.SetActive(true);
            }
        };
    }
    /// <summary>
    /// Hides all three camera buttons, then shows the one matching the angle index: 0 shows the
    /// first, 1 the second, and any other value, for example 2 or 5, shows the third.
    /// </summary>
    private void SetCameraNumStatus(int _num)
    {
        if (mCameraSetting1 != null)
        {
            mCameraSetting1.SetActive(false);
        }
        if (mCameraSetting2 != null)
        {
            mCameraSetting2.SetActive(false);
        }
        if (mCameraSetting3 != null)
        {
            mCameraSetting3.SetActive(false);
        }
        GameObject mCameraTmp = null;
        if (_num == 0)
        {
            mCameraTmp = mCameraSetting1;
        }
        else if (_num == 1)
        {
            mCameraTmp = mCameraSetting2;
        }
        else
        {
            mCameraTmp = mCameraSetting3;
        }
        if (mCameraTmp != null)
        {
            mCameraTmp.SetActive(true);
        }
    }

    /// <summary>
    /// Ignored while a world-boss event is already being cast or while the global NPC's script
    /// speed is zero.
    /// </summary>
    private void CastGlobalEvent()
    {
        if (Singleton<BattleCenter>.Ins.IsCastWorldBossEvent)
        {
            return;
        }

        if (Singleton<ActorController>.Ins.Actor_GlobalNpc.ScriptRunSpeed == 0)
        {
            return;
        }

        // The flags are set only when the NPC accepts the active skill, and BtnOff is then shown
        // over the button; because IsCastWorldBossEvent stays set, later clicks return at the
        // first check.
        if (Singleton<ActorController>.Ins.Actor_GlobalNpc.UseActiveOrAwakeSkill(SkillEnum.eSkillType.active,true,true,false))
        {
            Singleton<BattleCenter>.Ins.SetCastWorldBossEvent(true);
            Singleton<BattleCenter>.Ins.SetIsOnAwakeForUI(true);

            if (mGlobalEventBtnRoot != null)
            {
                GameObject mBtnOff = GetGO(mGlobalEventBtnRoot.transform, "BtnOff");
                if (mBtnOff != null)
                {
                    mBtnOff.SetActive(true);
                }
            }
        }
    }

    private void SwitchCameraNum()
    {
        // The angle is advanced first and read back afterwards, so the button refresh reflects the
        // camera's own new state.
        Singleton<BattleCenter>.Ins.BattleCamera.SwitchCameraAngle();
        int num = Singleton<BattleCenter>.Ins.BattleCamera.GetCameraAngleNum();
        SetCameraNumStatus(num);
    }

    private void InitSkillDetailInfo(GameObject iGo)
    {
        if (iGo == null)
        {
            return;
        }

        // The long-press panel holds three entries, each a clone of Skill_Copy placed under the
        // content object and hidden until ShowActorSkill fills it.
        m_LongPressSkill = new SkillDetailInfo();
        m_LongPressSkill.SkillInfoRoot = GetGO(iGo.transform, "SkillInfo");
        m_LongPressSkill.Skill_Copy = GetGO(m_LongPressSkill.SkillInfoRoot.transform, "Skill_Copy");
        m_LongPressSkill.Skill_CopyFather = GetGO(m_LongPressSkill.SkillInfoRoot.transform, "content");
        m_LongPressSkill.HeroIconRoot = GetGO(m_LongPressSkill.SkillInfoRoot.transform, "IconRoot");

        // If either the template or its parent is missing, SkillContents is never allocated.
        if (m_LongPressSkill.Skill_Copy != null && m_LongPressSkill.Skill_CopyFather != null)
        {
            m_LongPressSkill.SkillContents = new SkillDetailInfoMember[3];

            for (int i = 0; i < m_LongPressSkill.SkillContents.Length; ++i)
            {
                GameObject id = GameObject.Instantiate(m_LongPressSkill.Skill_Copy) as GameObject;
                Utility.AddChild(id, m_LongPressSkill.Skill_CopyFather);
                id.SetActive(false);

                m_LongPressSkill.SkillContents[i] = new SkillDetailInfoMember();
                m_LongPressSkill.SkillContents[i].SkillContentRoot = id;
                m_LongPressSkill.SkillContents[i].SkillIconRoot = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "SkillIconRoot");
                m_LongPressSkill.SkillContents[i].SkillName = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "Skill_Name_Text");
                m_LongPressSkill.SkillContents[i].SkillLv = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "Skill_LV_Text");
                m_LongPressSkill.SkillContents[i].SKillContent = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "Skill_Comtent_Text");

                m_LongPressSkill.SkillContents[i].SkillCast = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "SPbar1");
                m_LongPressSkill.SkillContents[i].SkillCastText = GetGO(m_LongPressSkill.SkillContents[i].SkillContentRoot.transform, "SpCost").GetComponent<Text>();

                // The cost bar inside each clone is switched on here, while the clone itself stays
                // hidden.
                m_LongPressSkill.SkillContents[i].SkillCast.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The deadly-skill warning is always set up and hidden. The boss bar is built only when
    /// SetNeedEliteBar(true) ran before this method, and the boss-bar methods below use the fields
    /// filled here.
    /// </summary>
    public void InitEliteInfo()
    {
        DeadlyBossModGoj = GetGO("DeadlyBossMod_Root");
        TipWordGoj = GetGO(DeadlyBossModGoj.transform, "TipWord_Text");
        DeadlyBossModGoj.SetActive(false);

        if (!mIsNeedShowElite)
        {
            return;
        }
        Boss_RootGoj = GetGO("Boss_Root");

        BossSp = GetGO("BossSpell").GetComponent<Image>();
        BossSlowHp = GetGO("BossSlowHp").GetComponent<Image>();
        BossHp = GetGO("BossHp").GetComponent<Image>();
        BossIcon = GetGO(Boss_RootGoj.transform, "BossIcon_Root");
        BossSpNum = GetGO(Boss_RootGoj.transform, "BossSpNum").GetComponent<Text>();
        BossTalkBar = GetGO(Boss_RootGoj.transform, "TalkBar");
        if (BossTalkBar != null)
        {
            BossTalkBarText = GetGO(BossTalkBar.transform, "TalkText");
            BossTalkBar.SetActive(false);
        }

        Boss_RootGoj.SetActive(false);
    }

    /// <summary>
    /// Resets the boss bars for a new boss: both HP fills full, spell bar empty and counter 0. The
    /// slow-HP tracker ShowHp is set to the boss's full HP.
    /// </summary>
    public void InitBossBarInfo(float iBossMaxHP)
    {
        BossSlowHp.fillAmount = 1;
        BossHp.fillAmount = 1;
        BossSp.fillAmount = 0;
        BossSpNum.text = "0";
        ShowHp = iBossMaxHP;
    }

    public void SetBossBarEnableStatic(bool iEnable)
    {
        Boss_RootGoj.SetActive(iEnable);
    }

    /// <summary>
    /// BossHp jumps straight to the new ratio, while BossSlowHp is left to the coroutine that
    /// drains it toward the same value, giving a trailing bar.
    /// </summary>
    public void SetBossHP(float iNowHp, float iMaxHp)
    {
        if (!gameObject.activeInHierarchy || gameObject == null)
        {
            return;
        }

        StopCoroutine("ShowSlowHp");

        // A zero HP value returns before any fill changes, so both bars keep their last values.
        if (iNowHp == 0)
        {
            return;
        }

        BossHp.fillAmount = iNowHp / iMaxHp;

        // A heal above the tracked value raises ShowHp to the new HP so the slow bar does not
        // animate; only a drop below ShowHp starts the drain.
        if (ShowHp < iNowHp)
        {
            ShowHp = iNowHp;
        }

        if (ShowHp > iNowHp)
        {
            StartCoroutine(ShowSlowHp(iNowHp, iMaxHp));
        }
    }

    /// <summary>
    /// After a delay of mShowEliteHpTime, ShowHp steps down by DeleteHpPers ten-thousandths of max
    /// HP per step, with a very short wait between steps. For example, with max HP 10000 and
    /// DeleteHpPers 100 each step removes 100 HP, so a drop from 8000 to 7500 writes six fills,
    /// 0.80 down to 0.75.
    /// </summary>
    IEnumerator ShowSlowHp(float iNowHp, float iMaxHp)
    {
        yield return new WaitForSeconds(mShowEliteHpTime);

        // The loop ends once ShowHp falls below the target, so the last fill written is the lowest
        // tracked value still at or above the new HP.
        while (ShowHp >= iNowHp)
        {
            BossSlowHp.fillAmount = ShowHp / iMaxHp;
            ShowHp -= iMaxHp * (DeleteHpPers / 10000f);
            yield return new WaitForSeconds(0.0001f);
        }
    }

    /// <summary>
    /// Called on each refresh with the boss actor. A dead boss only hides the warning; otherwise
    /// the bar is shown and HP, the enemy team's mana ratio and the mana counter are refreshed.
    /// </summary>
    public void SetBossBarStatic(Actor iActor)
    {
        if (iActor == null)
        {
            return;
        }

        if (iActor.IsDead)
        {
            this.StopShowSkillDeadlyModInfo();
        }
        else
        {
            SetBossBarEnableStatic(true);

            SetBossHP(iActor.actorData.Hp, iActor.actorData.MaxHP);
            BossSp.fillAmount = ((float)Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Enemy) / (float)Singleton<ActorController>.Ins.GetMaxMana(eBattleTeam.T_Enemy));
            BossSpNum.text = BattleFormula.FloatToInt(Singleton<ActorController>.Ins.GetNowManaByCost(eBattleTeam.T_Enemy)).ToString();

            SkillData_Catch mCurSkill = iActor.GetNowUseSkillData();
            if (mCurSkill != null)
            {
                // A remind text of "-1" or an empty string means the current skill has no warning,
                // and in that case IsSpell is left as it is.
                if (mCurSkill.remind != "-1" && mCurSkill.remind.Length > 0)
                {
                    if (iActor.GetActorState() == eActorState.Spell)
                    {
                        // IsSpell makes the warning show once per cast, not on every refresh. It
                        // is cleared when no skill data is present, or when the actor is no longer
                        // spelling.
                        if (!IsSpell)
                        {
                            IsSpell = true;
                            if (iActor != null && iActor.GetNowUseSkillData() != null)
                            {
                                // The warning text is taken from the skill's remind field, and the
                                // actor's NeedToSpellTime is passed along with it.
                                ShowSkillDeadlyModInfo(mCurSkill.remind, iActor.NeedToSpellTime);
                            }
                        }
                    }
                    else if (iActor.GetActorState() != eActorState.Spell)
                    {
                        this.StopShowSkillDeadlyModInfo();
                        IsSpell = false;
                    }
                }
            }
            else
            {
                this.StopShowSkillDeadlyModInfo();
                IsSpell = false;
            }
        }
    }

    /// <summary>
    /// The text is written only while the warning is hidden, so a warning already on screen keeps
    /// its first text until StopShowSkillDeadlyModInfo hides it.
    /// </summary>
    public void ShowSkillDeadlyModInfo(string iInfoText,float iAnimatorShowTime)
    {
        if (!DeadlyBossModGoj.activeInHierarchy)
        {
            TipWordGoj.GetComponent<Text>().text = iInfoText;
            DeadlyBossModGoj.SetActive(true);
        }
    }

    public void StopShowSkillDeadlyModInfo()
    {
        if (DeadlyBossModGoj.activeInHierarchy)
        {
            DeadlyBossModGoj.SetActive(false);
        }
    }

    /// <summary>
    /// Drag callback for hero button i. A mostly vertical upward drag, more than 0.06 on y and
    /// under one second, counts as a swipe for the awake skill: (0.02, 0.1) in 0.4 seconds passes,
    /// while (0.1, 0.08) fails because x is larger.
    /// </summary>
    void DragingHeroBtn(Vector2 v2, float time, int i)
    {
        if (!gameObject.activeInHierarchy || gameObject == null)
        {
            return;
        }

        if (Mathf.Abs(v2.y) > Mathf.Abs(v2.x) && v2.y > 0.06f && time < 1.0f)
        {
            bool mSkillUnLock = false;

            // During the tutorial the skill is unlocked only when the tutorial allows touching the
            // UI; outside it the hero needs a non-zero script run speed.
            if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
            {
                if (Singleton<BattleCenter>.Ins.GetTurtorial() != null && Singleton<BattleCenter>.Ins.GetTurtorial().IsCanTouchUI)
                {
                    mSkillUnLock = true;
                }
            }
            else if (m_Players[i].ScriptRunSpeed != 0)
            {
                mSkillUnLock = true;
            }

            // Besides the swipe, the hero must afford the awake cost, be alive, have a skill in
            // slot 7 and not already be awakening. Its next allowed awake time must also have
            // passed.
            if (GetIsEnoughtForSkill(SkillEnum.eSkillType.awake, m_Players[i]) && !m_Players[i].IsDead
                && mSkillUnLock && m_Players[i].memberData.ActorSkills[7] != null
                && !m_Players[i].Awakeing && mBC.GetBattleTime() >= m_Players[i].actorData.NextAwakeAtkTime)
            {
                // The cast is deferred by a coroutine, and UI_UseAwakeSkill repeats its own state
                // checks when it runs.
                StartCoroutine(UseAwake(i));
            }
        }
    }

    /// <summary>
    /// 是否有足夠的頭像和COST來施放技能
    /// </summary>
    public bool GetIsEnoughtForSkill(SkillEnum.eSkillType iSkill, Actor iActor)
    {
        if (iActor == null)
        {
            return false;
        }

        // Returns false when the skill array, the slot or its data is missing, before any cost is
        // read.
        if (iActor.memberData.ActorSkills == null
            || iActor.memberData.ActorSkills[((int)iSkill)] == null
            || iActor.memberData.ActorSkills[((int)iSkill)].SkillData == null)
        {
            return false;
        }

        if (iSkill == SkillEnum.eSkillType.active)
        {
            // An active skill still on cooldown, whose NextActiveSkillTime is later than the
            // battle time, is never affordable, whatever the mana.
            float totalSec = iActor.actorData.NextActiveSkillTime - mBC.GetBattleTime();

            if (totalSec > 0)
            {
                return false;
            }
        }

        bool isEnought = false;

        if (iSkill == SkillEnum.eSkillType.awake)
        {
            // For an awake skill the cost also includes the skill in slot 8 when present. Mana
            // costs are added, but slot 8's HP cost replaces the awake one rather than adding to
            // it: awake 3 mana and 500 HP units plus slot 8's 2 mana and 0 HP units gives 5 mana
            // and no HP check.
            SkillData_Catch data = iActor.memberData.ActorSkills[((int)iSkill)].SkillData;
            SkillData_Catch activeSkill = null;

            if (iActor.memberData.ActorSkills[8] != null)
            {
                activeSkill = iActor.memberData.ActorSkills[8].SkillData;
            }

            int needManaCost = 0;
            int needHpCost = 0;

            needManaCost = data.mainCost;
            needHpCost = data.subCost;

            if (activeSkill != null)
            {
                needManaCost += activeSkill.mainCost;
                needHpCost = activeSkill.subCost;
            }

            // Mana is always read from the player team pool. The HP cost is in ten-thousandths of
            // TotalHP, and current HP must be strictly above it: with TotalHP 20000 and cost 2500
            // the threshold is 5000, so exactly 5000 HP is not enough.
            if (needHpCost == 0)
            {
                isEnought = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player) >= needManaCost;
            }
            else
            {
                isEnought = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player) >= needManaCost &&
                    iActor.actorData.Hp > BattleFormula.FloatToInt(iActor.memberData.TotalHP * (needHpCost / 10000f));
            }

        }
        else
        {
            SkillData_Catch data = iActor.memberData.ActorSkills[((int)iSkill)].SkillData;
            if (data.subCost == 0)
            {
                isEnought = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player) >= data.mainCost;
            }
            else
            {
                isEnought = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player) >= data.mainCost &&
                    iActor.actorData.Hp > BattleFormula.FloatToInt(iActor.memberData.TotalHP * (data.subCost / 10000f));
            }
        }
        return isEnought;
    }

    IEnumerator UseAwake(int i)
    {
        // Waits one frame's deltaTime before casting.
        yield return new WaitForSeconds(Time.deltaTime);
        UI_UseAwakeSkill(i);
    }

    /// <summary>
    /// Entry point from a hero button tap; an index past the end of m_Players or an empty slot is
    /// ignored before the actor overload runs.
    /// </summary>
    public void UI_UseSkill(bool b, int i)
    {
        if (i >= m_Players.Length)
        {
            return;
        }

        Actor actor = m_Players[i];

        if (actor == null)
        {
            return;
        }

        UI_UseSkill(actor, i);
    }

    void UI_UseSkill(Actor iActor, int iNum)
    {
        // Forced auto mode blocks all manual casting.
        if (IsForceAuto)
        {
            return;
        }

        if (iActor == null)
        {
            return;
        }

        bool mIsUnlockSkill = false;

        if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
        {
            if (Singleton<BattleCenter>.Ins.GetTurtorial() != null && Singleton<BattleCenter>.Ins.GetTurtorial().IsCanTouchUI)
            {
                mIsUnlockSkill = true;
            }
        }
        else if (iActor.ScriptRunSpeed != 0) //如果在腳本中不可施法
        {
            mIsUnlockSkill = true;
        }

        // Casting also needs the active cooldown to have passed, the battle to be in the Fighting
        // state and the actor to be free of both silence flags.
        if (mIsUnlockSkill && mBC.GetBattleTime() >= iActor.actorData.NextActiveSkillTime
            && mBC.GetBattleState() == BattleState.Fighting
            && !iActor.actorData.IsSilentActive
            && !iActor.Silence)
        {
            // When the actor's current skill type is loop, CriticalAtk, cast_it_anyway or none,
            // the active skill may be cast even if GetCanControllActor returns false.
            bool isForceCast = iActor.GetNowUseSkillType() == SkillEnum.eSkillType.loop
                || iActor.GetNowUseSkillType() == SkillEnum.eSkillType.CriticalAtk
                || iActor.GetNowUseSkillType() == SkillEnum.eSkillType.cast_it_anyway
                || iActor.GetNowUseSkillType() == SkillEnum.eSkillType.none;

            if(iActor.GetCanControllActor() || isForceCast)
            {
                if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
                {
                    if (Singleton<BattleCenter>.Ins.GetTurtorial() != null)
                    {
                        // The tutorial is told about the click before the cast is attempted, while
                        // CloseSpecialHero runs only after callActorUseActiveSkill succeeds.
                        Singleton<BattleCenter>.Ins.GetTurtorial().SetClickSkill();
                    }
                }

                // In the tutorial a pending pause request is cleared on the first accepted skill
                // click.
                if (mIsNeedPauseTime && mBC.GetIsTurtorial())
                {
                    mIsNeedPauseTime = false;
                }

                if (Singleton<ActorController>.Ins.callActorUseActiveSkill(iActor, SkillEnum.eSkillType.active))
                {
                    if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
                    {
                        if (Singleton<BattleCenter>.Ins.GetTurtorial() != null)
                        {
                            Singleton<BattleCenter>.Ins.GetTurtorial().CloseSpecialHero();
                        }
                    }

                    // The hero's active-skill UI is updated only after the cast is accepted.
                    SetActorActiveUI(iActor);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the swipe path, this needs only a non-zero script speed or the tutorial flag, without
    /// the IsCanTouchUI check, and it does not check the awake cost itself.
    /// </summary>
    public void UI_UseAwakeSkill(int i)
    {
        if (IsForceAuto)
        {
            return;
        }

        Actor actor = m_Players[i];

        if (actor == null)
        {
            return;
        }

        if (actor.ScriptRunSpeed!=0 || Singleton<BattleCenter>.Ins.GetIsTurtorial())
        {
            // The actor must not already be awakening, the battle must be Fighting and neither
            // silence may apply; control is checked with the awake-specific overload.
            if (!actor.Awakeing
            && mBC.GetBattleState() == BattleState.Fighting
            && !actor.actorData.IsSilentAwake
            && !actor.Silence
            && actor.GetCanControllActor(true, SkillEnum.eSkillType.none))
            {
                if (Singleton<ActorController>.Ins.callActorUseActiveSkill(actor, SkillEnum.eSkillType.awake))
                {
                    if (Singleton<BattleCenter>.Ins.GetTurtorial() != null)
                    {
                        Singleton<BattleCenter>.Ins.GetTurtorial().CloseSpecialHero();
                    }

                    SetActorAwakeUI(actor);
                }
            }
        }
    }

    /// <summary>
    /// Long-press handler: true shows the skill panel for hero iNum, false hides it.
    /// </summary>
    void UI_ShowSkillDetail(bool iStatue, int iNum)
    {
        Actor mActor = m_Players[iNum];

        if (iStatue)
        {
            m_LongPressSkill.ShowActorSkill(mActor);
        }
        else
        {
            m_LongPressSkill.StopShowActorSkill();
        }
    }

    void UI_AutoTipClick()
    {
        // Opens the pause and buff panel. It is refused before and after battle, during the
        // tutorial except at one teaching step, and while an awake skill is in use.
        if (
        Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle ||      //這邊要連戰鬥結果之後都不可以移動
        Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.BeforeBattle)       //這邊要連戰鬥結果之後都不可以移動
            return;

        //新手中除了只有暫停是有作用外 其他都不再去觸發
        if (Singleton<BattleCenter>.Ins.GetIsTurtorial() && Singleton<TeachingModule>.Ins.GetCurrentTeachingID() != 890000103)
        {
            return;
        }

        if (Singleton<BattleCenter>.Ins.GetIsUseAwake())
        {
            return;
        }

        // Time is frozen for every battle type except WuDouPVP, and CloseBuffCallBack resumes it
        // under the same condition, so each pause is paired with a resume.
        if (Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.WuDouPVP)
        {
            mBC.SetTimeScale(0, false);
        }

        // The buff sub-UI is created once, through a callback, and parented under BuffPage_Root;
        // later clicks reuse it directly.
        if (mBuff_SubUI == null)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateSubUI("Buff_Pause", iGo =>
            {
                if (iGo != null)
                {
                    mBuff_SubUI = iGo.AddComponent<Battle_BuffSubUIView>();
                }

                GameObject mBuffPageRoot = GetGO("BuffPage_Root");
                mBuffPageRoot.SetActive(true);

                mBuff_SubUI.SetUnderWhichMainUI(this);
                Utility.AddChild(mBuff_SubUI.gameObject, mBuffPageRoot);
                ShowBuffInfo(CloseBuffCallBack);
            });
        }
        else
        {
            ShowBuffInfo(CloseBuffCallBack);
        }
    }

    void ShowBuffInfo(System.Action iCancelCallBack)
    {
        if (mBuff_SubUI != null)
        {
            mBuff_SubUI.gameObject.SetActive(true);
            mBuff_SubUI.ShowBuff(iCancelCallBack);
        }
    }

    /// <summary>
    /// Passed to the buff panel as its cancel callback; it hides the panel and ends the pause
    /// started in UI_AutoTipClick.
    /// </summary>
    void CloseBuffCallBack()
    {
        mBuff_SubUI.gameObject.SetActive(false);

        if (Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.WuDouPVP)
        {
            mBC.ResumeTimeScale();
        }
    }


    /// <summary>
    /// Camera drag callbacks: the start notifies the camera, each drag step passes the horizontal
    /// delta to the camera, and the end does nothing.
    /// </summary>
    void StartDragCamera(Vector2 v2, float time, int i)
    {
        mBC.BattleCamera.StartDragCamera();
    }

    void EndDragCamera(Vector2 v2, float time, int i)
    {
    }

    void DragingCamera(Vector2 v2, float time, int i)
    {
        mBC.BattleCamera.CameraHorizontalCtrl(v2.x);
    }

    /// <summary>
    /// Two taps closer together than dragGapTime return the camera to its default view: with a gap
    /// of 0.3 seconds, taps at 5.0 and 5.2 reset it. The time is recorded on every tap, so a third
    /// quick tap resets it again.
    /// </summary>
    void DragCameraClickEvent(bool b, int i)
    {
        if (Time.time - preTouchTimeForDragCamera < dragGapTime)
        {
            mBC.BattleCamera.CameraGoBackDefault();
        }
        preTouchTimeForDragCamera = Time.time;
    }

    /// <summary>
    /// Must be called before InitEliteInfo, which reads this flag to decide whether the boss bar is
    /// built.
    /// </summary>
    public void SetNeedEliteBar(bool iStatus)
    {
        mIsNeedShowElite = iStatus;
    }

    public void SetEnemyIsNeedHud(bool iStatus)
    {
        mEnemyIsNeedHUD = iStatus;
    }

    public Color GetDeadColor()
    {
        return mHeroIconDeadColor;
    }

    public BattleCenter GetBC()
    {
        return mBC;
    }

    /// <summary>
    /// Spaces floating numbers per target. mLastShowDmgTime holds the battle time from which the
    /// next number may appear at once; earlier numbers wait for that slot, and each delayed number
    /// pushes the slot on by mTextGapTime.
    /// </summary>
    public void CreatBattleNumberTextOnUI(Actor iTarget, BattleNumberType iType, string iValue, eAttributes iEleType = eAttributes.None, bool iNeedEleEffect = false)
    {
        if (iTarget == null)
        {
            return;
        }
        //如果沒有比次時間快 就直接顯示 避免黏再一起很亂
        if (!mLastShowDmgTime.ContainsKey(iTarget))
        {
            DoBattleNumberTextOnUI(iTarget, iType, iValue,iEleType,iNeedEleEffect);
            mLastShowDmgTime.Add(iTarget, mBC.GetBattleTime() + mTextGapTime);
        }
        else
        {
            float mLastShowTime = mLastShowDmgTime[iTarget];
            // A number after the slot has passed, or any number for a dead target, shows at once.
            // For a dead target the slot is set to the current time, so further numbers also show
            // immediately.
            if (mBC.GetBattleTime() > mLastShowTime || iTarget.IsDead)
            {
                if (!iTarget.IsDead)
                {
                    DoBattleNumberTextOnUI(iTarget, iType, iValue, iEleType, iNeedEleEffect);
                    mLastShowDmgTime[iTarget] = mBC.GetBattleTime() + mTextGapTime;
                }
                else
                {
                    DoBattleNumberTextOnUI(iTarget, iType, iValue, iEleType, iNeedEleEffect);
                    mLastShowDmgTime[iTarget] = mBC.GetBattleTime();
                }
            }
            else
            {
                // With mTextGapTime 0.2: a hit at 1.0 shows and sets the slot to 1.2, a hit at 1.1
                // waits 0.1 and moves the slot to 1.4, and a hit at 1.15 then waits 0.25 and moves
                // it to 1.6. If the wait would reach mShowMaxTime, the number shows at once and
                // the slot is left unchanged.
                float mTimeGap = mLastShowTime - mBC.GetBattleTime();
                if (mTimeGap >= mShowMaxTime)
                {
                    DoBattleNumberTextOnUI(iTarget, iType, iValue, iEleType, iNeedEleEffect);
                }
                else
                {
                    // Delayed numbers are always shown with the element effect flag off, whatever
                    // the caller passed.
                    TeldatiaThread.Start(DelayTime_DoBattleNumberTextOnUI(mTimeGap, iTarget, iType, iValue, iEleType, false));
                    mLastShowDmgTime[iTarget] = mLastShowTime + mTextGapTime;
                }
            }
        }
    }

    /// <summary>
    /// Waits the given seconds and then shows the number; WaitForSeconds runs on scaled time, so a
    /// zero time scale holds the number back.
    /// </summary>
    IEnumerator DelayTime_DoBattleNumberTextOnUI(float iTime, Actor iTarget, BattleNumberType iType, string iValue, eAttributes iEleType = eAttributes.None, bool iNeedEleEffect = false)
    {
        yield return new WaitForSeconds(iTime);
        DoBattleNumberTextOnUI(iTarget, iType, iValue, iEleType, iNeedEleEffect);
    }
}
