/*
 * Runs three scripted tutorial battles as a step machine. StartTurtoise is the only dispatcher. It
 * picks a script: script 1 if teaching point 890000101 can still trigger, script 2 if the stage
 * section is 102000001, and script 3 otherwise. It then starts the step coroutine that matches
 * mNowStepRecord. Most steps pause battle time, add mana, unlock UI touch and store the next
 * teaching input ID in mNowStepRecord; the following step runs only when StartTurtoise is called
 * again, either from a teaching-point callback here or by other callers of this public method.
 * Actors and skills taken away at script start are cached in fields and put back by later steps.
 * StopAllStep sets mIsEnd, which blocks every later StartTurtoise and SetClickSkill call.
 */
using UnityEngine;
using System.Collections;

public class BattleTurtoise : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of each script and by SetClickSkill; set true by the steps that pause
    /// time and wait for the player. Outside code can only read it.
    /// </summary>
    private bool mIsCanTouchUI = false; public bool IsCanTouchUI { get { return mIsCanTouchUI; } }                                                                          //能否操作UI

    //========================================
    public const string mStep1ID = "23_01";
    /// <summary>
    /// Compared with mNowStepRecord in the script 1 branch of StartTurtoise, where the record holds
    /// whatever ID TeachingModule.GetCurrentEnableTeachingInputID returned.
    /// </summary>
    public const string mStep2ID = "23_02";
    public const string mStep3ID = "23_03";

    /// <summary>
    /// Prefab IDs loaded by OpenSpecialHero for the character pop-up: 1 in BattleT1_Step1, 2 in
    /// Step2, 3 in Step3 and 4 in Step4.
    /// </summary>
    private const string mSpecialHero1ID = "tutorial_prefab_a001";          //甘道夫阿傑
    private const string mSpecialHero2ID = "tutorial_prefab_e001";          //魔法少女Zoe
    private const string mSpecialHero3ID = "tutorial_prefab_b001";          //寶藏獵人阿爆
    private const string mSpecialHero4ID = "tutorial_prefab_mc060";          //傳說鎧甲騎士克里司


    private const string mStep1ID_b2 = "23_01";
    private const string mStep2ID_b2 = "23_02";
    private const string mStep3ID_b2 = "23_03";
    public const string Step4ID_b2 = "23_04";
    public const string T3Step3ID_b2 = "23_05";
    //========================================

    private BattleCenter mBC = null;                                        //戰鬥中心

    private ActorController mAC = null;                                     //角色控制器

    /// <summary>
    /// Filled from player-team slots 0, 1 and 2 at the start of script 1. Any of them stays null
    /// when the team is shorter, which is why the step coroutines null-check them.
    /// </summary>
    private Actor mZax = null;                                              //D理
    private Actor mZoe = null;                                              //D司
    private Actor mAjilisi = null;                                          //D隧
    /// <summary>
    /// Script 2 fills mT2_Zax, mT2_Aji and mT2_FireDragon from player-team slots 0 to 2; script 3
    /// fills mT2_Habi from slot 4.
    /// </summary>
    private Actor mT2_Zax;                                              //D理
    private Actor mT2_Aji = null;                                              //D隧
    private Actor mT2_FireDragon = null;                                              //D火龍
    private Actor mT2_Habi = null;                                              //D哈比
    /// <summary>
    /// mGoblin is enemy index 0 and mChris is enemy index 3. Neither index is range-checked, so
    /// script 1 needs at least four actors on that side.
    /// </summary>
    private Actor mGoblin = null;                                           //哥布林
    private Actor mChris = null;                                            //克理司
    /// <summary>
    /// First enemy in scripts 2 and 3; their Step0 forces it to cast its active skill.
    /// </summary>
    private Actor mSingingActor;                                            //唱歌的
    /// <summary>
    /// Set false when a script begins and true by StopAllStep. While it is true, StartTurtoise and
    /// SetClickSkill return at once.
    /// </summary>
    private bool mIsEnd;                                                    //是否結束

    /// <summary>
    /// Two-call gate for the mStep1ID record. The first StartTurtoise call runs BattleT1_Step1_End,
    /// which sets the flag and shows the closing line. The next call sees true and starts
    /// BattleT1_Step2. BattleT1_Step1 resets it to false.
    /// </summary>
    private bool mIsEndB1_Step1;

    private bool mIsEndB2_Step4;

    /// <summary>
    /// One slot-2 skill per enemy, taken off at script start and restored by index in Step0.
    /// GetActorsByTeamType must therefore return the enemies in the same order and count on both
    /// calls.
    /// </summary>
    Skill[] mTeach2_activeSkill;                                            //HoldTeach2ActiveSkill
    /// <summary>
    /// Slot-7 skill held back from mT2_Zax; BattleT2_Step6 also writes it back.
    /// </summary>
    Skill mTeach2_awakeSkill;                                            //HoldTeach2AwakeSkill

    /// <summary>
    /// Equals TeachingModule.FighttingBtnID; when the script 1 record reaches it, the next call
    /// tracks completion and runs BattleT1_End.
    /// </summary>
    string mStep4ID = TeachingModule.FighttingBtnID;

    string mStep5ID_b2 = TeachingModule.FighttingBtnID;

    /// <summary>
    /// "-1" means no script has started. Any other value is the last teaching point reached, either
    /// a literal such as "890000101" or an ID from TeachingModule. BattleT1_End sets it back to
    /// "-1".
    /// </summary>
    string mNowStepRecord = "-1";

    /// <summary>
    /// Most recently loaded pop-up; each OpenSpecialHero load overwrites it, and CloseSpecialHero
    /// destroys it.
    /// </summary>
    BattleTurtoise_SpecialHero mBT_SpecialHero;                             //角色特殊ui

    /// <summary>
    /// Locks UI touch until a later step sets it true again; ignored once the tutorial has ended.
    /// </summary>
    public void SetClickSkill()
    {
        if (mIsEnd)
            return;
        mIsCanTouchUI = false;
    }

    /// <summary>
    /// The singletons are fetched again on every call. The teaching-point test comes first, so
    /// script 1 wins even in section 102000001 while 890000101 can still trigger. Example for
    /// script 1: record "-1" starts Step0, which sets "890000101" and calls back here at once, so
    /// Step1 starts in the same frame.
    /// </summary>
    public void StartTurtoise()
    {
        if (mIsEnd)
            return;
        mBC = Singleton<BattleCenter>.Ins;
        mAC = Singleton<ActorController>.Ins;

        if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000101))
        {
            if (mNowStepRecord == "-1")
            {
                mIsCanTouchUI = false;
                Actor[] heros = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                if (heros != null)
                {
                    if (heros.Length > 0 && heros[0] != null)
                        mZax = heros[0];
                    if (heros.Length > 1 && heros[1] != null)
                        mZoe = heros[1];
                    if (heros.Length > 2 && heros[2] != null)
                        mAjilisi = heros[2];
                }
                // The enemy list is fetched twice; IsTurtoriseStop is set only on the actor at
                // index 3.
                mGoblin = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them)[0];
                mChris = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them)[3];
                mChris.IsTurtoriseStop = true;

                mIsEnd = false;
                // Every coroutine is started by name so StopAllStep can stop it by the same
                // string.
                StartCoroutine("BattleT1_Step0");
            }

            else if (mNowStepRecord == "890000101")//Step0
            {
                StartCoroutine("BattleT1_Step1");
            }

            else if (mNowStepRecord == mStep1ID)
            {
                // Step1 stored the TeachingModule ID; the mIsEndB1_Step1 gate splits the handling
                // of this value across two calls.
                if (!mIsEndB1_Step1)
                    BattleT1_Step1_End();
                else
                    StartCoroutine("BattleT1_Step2");
            }

            else if (mNowStepRecord == mStep2ID)
            {
                StartCoroutine("BattleT1_Step3");
            }

            else if (mNowStepRecord == mStep3ID)
            {
                StartCoroutine("BattleT1_Step4");
            }
            else if (mNowStepRecord == mStep4ID)
            {
                // The completion event is tracked before BattleT1_End runs, and only on this
                // branch.
                Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Combat_teaching_done);
                StartCoroutine("BattleT1_End");
            }

        }
        else if (Singleton<StageModule>.Ins.nowSection != null && Singleton<StageModule>.Ins.nowSection.sectionID == 102000001)
        {
            // Script 2 start: caches heroes, then takes away each enemy's slot-2 skill so none can
            // cast before Step0 hands them back.
            if (mNowStepRecord == "-1")//新手1-1
            {
                mIsCanTouchUI = false;
                Actor[] heros = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                if (heros != null)
                {
                    if (heros.Length > 0 && heros[0] != null)
                    {
                        mT2_Zax = heros[0];
                        // Zax's awake skill in slot 7 is taken out so it can't fire early.
                        // BattleT2_Step7 puts it back.
                        mTeach2_awakeSkill = mT2_Zax.memberData.ActorSkills[7]; mT2_Zax.memberData.ActorSkills[7] = null;
                    }
                        
                    if (heros.Length > 1 && heros[1] != null)
                        mT2_Aji = heros[1];
                    if (heros.Length > 2 && heros[2] != null)
                        mT2_FireDragon = heros[2];
                }
                // mTeach2_activeSkill is sized to this call's enemy count; Step0 indexes it with a
                // fresh enemy array of the same expected length.
                Actor[] enemys = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
                mTeach2_activeSkill = new Skill[enemys.Length];
                for (int i = 0; i < enemys.Length; i++)
                {
                    mTeach2_activeSkill[i] = enemys[i].memberData.ActorSkills[2]; enemys[i].memberData.ActorSkills[2] = null;
                }
                mSingingActor = enemys[0];
                mIsEnd = false;
                StartCoroutine("BattleT2_Step0");
            }
            else if (mNowStepRecord == "890000104")//Step0
            {
                // Set by Step0's own callback, which calls StartTurtoise after teaching point
                // 890000104, so the dispatcher lands here and runs Step3.
                StartCoroutine("BattleT2_Step3");
            }
            else if (mNowStepRecord == mStep2ID_b2)
            {
                // Step3 stores the TeachingModule ID; when that ID is mStep2ID_b2, this call runs
                // Step4.
                StartCoroutine("BattleT2_Step4");
            }
            else if (mNowStepRecord == mStep3ID_b2)
            {
                // BattleT2_Step4's callback writes mStep3ID_b2 directly. The next call finishes
                // script 2 and sets "890000109", which matches no branch, so later calls do
                // nothing.
                Debug.Log("End Teach2");
                StartCoroutine("BattleT2_Step7");
                Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Combat_teaching_1_1_done);
                mNowStepRecord = "890000109";
            }
        }
        else
        {
            // Script 3 start. Habi is cached only when the player team has at least five members,
            // and enemy slot-2 skills are taken off as in script 2.
            if (mNowStepRecord == "-1")
            {
                mIsCanTouchUI = false;
                Actor[] heros = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
                if (heros != null && heros.Length > 4 && heros[4] != null)
                    mT2_Habi = heros[4];
                Actor[] enemys = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
                mTeach2_activeSkill = new Skill[enemys.Length];
                for (int i = 0; i < enemys.Length; i++)
                {
                    mTeach2_activeSkill[i] = enemys[i].memberData.ActorSkills[2]; enemys[i].memberData.ActorSkills[2] = null;
                }
                mSingingActor = enemys[0];
                mIsEnd = false;
                StartCoroutine("BattleT3_Step0");
            }
            else if (mNowStepRecord == "890000102")//Step0
            {
                // "890000102" is set by BattleT3_Step0 before its teaching point; "23_01" and
                // FighttingBtnID then lead to Step2 and Step3.
                StartCoroutine("BattleT3_Step1");
            }
            else if (mNowStepRecord == "23_01")
            {
                StartCoroutine("BattleT3_Step2");
            }
            else if (mNowStepRecord == TeachingModule.FighttingBtnID)
            {
                StartCoroutine("BattleT3_Step3");
            }
        }
    }
    //=============================================================================================
    //  Turtoise - Step
    //=============================================================================================
    void StopAllStep()
    {
        // Unity's StopCoroutine(string) stops only coroutines started with that same string, which
        // is why every start in this class passes the method name.
        mIsEnd = true;

        StopCoroutine("BattleT1_Step0");
        StopCoroutine("BattleT1_Step1");
        StopCoroutine("BattleT1_Step2");
        StopCoroutine("BattleT1_Step3");
        StopCoroutine("BattleT1_Step4");

        StopCoroutine("BattleT2_Step0");
        StopCoroutine("BattleT2_Step1");
        StopCoroutine("BattleT2_Step2");
        StopCoroutine("BattleT2_Step3");
        StopCoroutine("BattleT2_Step4");
        StopCoroutine("BattleT2_Step5");
        StopCoroutine("BattleT2_Step6");

        StopCoroutine("BattleT3_Step0");
        StopCoroutine("BattleT3_Step1");
        StopCoroutine("BattleT3_Step2");
        StopCoroutine("BattleT3_Step3");
    }

    //角色創建
    IEnumerator BattleT1_Step0()
    {
        if (mBC != null)
        {

            // Any non-zero Torturial_IsInifinityHp setting turns infinite HP on; 0 turns it off.
            bool result = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.Torturial_IsInifinityHp) == 0?false:true;
            if (result)
            {
                mBC.SetInfinityHP(true);
            }else{
                mBC.SetInfinityHP(false);
            }
            // The record must be set before the StartTurtoise call below, or the dispatcher would
            // see "-1" and restart Step0.
            mNowStepRecord = "890000101";

            //塞一個給Teaching檢查
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000101, delegate { return; });
            // There is no yield before this call, so Step1 starts in the same frame as Step0.
            StartTurtoise();
        }
        yield return null;
    }
    //介紹魔王
    IEnumerator BattleT1_Step1()
    {
        mIsEndB1_Step1 = false;
        if (mBC != null)
        {

            // Polls once per frame until battle time reaches 2.0 s, then plays up to three dialogs
            // 1.5 s apart, skipping those whose actor is missing.
            while (mBC.GetBattleTime() < 2.0f)
                yield return null;
            if (mGoblin != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_1_1), mGoblin });
                yield return new WaitForSeconds(1.5f);
            }
            if (mZax != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_1_2), mZoe });
                yield return new WaitForSeconds(1.5f);
            }
            if (mZoe != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_1_3), mZax });
                yield return new WaitForSeconds(1.5f);
            }
            // Freezes battle time and gives the player one base mana cost before the teach button
            // is shown.
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            // This ID decides the next branch of StartTurtoise; for script 1 it is compared with
            // mStep1ID.
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            // The number in each AddTeachBtn message matches the hero-array index the actor came
            // from, here 0 for mZax.
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 0, mNowStepRecord });OpenSpecialHero(mSpecialHero1ID, mZax, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TeachPop.teach_1_zax));
        }
        yield return null;
    }


    /// <summary>
    /// Loads the prefab through AssetCreatorModule and calls CallStandy in the load callback. If
    /// the load yields null, nothing is shown and mBT_SpecialHero keeps its earlier value.
    /// </summary>
    public void OpenSpecialHero(string iSpeHeroID, Actor iActor, string iDialog)
    {
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iSpeHeroID, (iGo) =>
        {
            if (iGo != null)
            {
                mBT_SpecialHero = iGo.GetComponent<BattleTurtoise_SpecialHero>();
                mBT_SpecialHero.CallStandy(iActor, iDialog);//Face
            }
        });
    }


    public void CloseSpecialHero()
    {
        // Does nothing if no pop-up has loaded. Otherwise it calls CallActive, then destroys the
        // object 1.5 s later so the pop-up still has that time on screen.
        if (mBT_SpecialHero != null)
        {
            mBT_SpecialHero.CallActive();
            GameObject.Destroy(mBT_SpecialHero.gameObject, 1.5f);
        }   
    }

    //說完了
    public void BattleT1_Step1_End()
    {
        // Set first so the next StartTurtoise call with the mStep1ID record goes on to
        // BattleT1_Step2.
        mIsEndB1_Step1 = true;

        if (mGoblin != null)
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_2_1), mGoblin });
    }

    //召喚欺詐師Z
    IEnumerator BattleT1_Step2()
    {
        if (mBC != null)
        {
            // Waits 1 s after the player's action, plays two dialogs, then repeats the pause, mana
            // and pop-up pattern for Zoe with button index 1.
            yield return new WaitForSeconds(1.0f);

            if (mGoblin != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_2_2), mGoblin });
                yield return new WaitForSeconds(1.5f);
            }
            if (mZoe != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_2_3), mZoe });
                yield return new WaitForSeconds(1.5f);
            }
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            OpenSpecialHero(mSpecialHero2ID, mZoe, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TeachPop.teach_2_zoe));
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 1, mNowStepRecord });

        }
        yield return null;
    }

    //冰凍召喚
    IEnumerator BattleT1_Step3()
    {
        if (mBC != null)
        {
            yield return null;
            // Infinite HP is switched off from this step to the end of script 1. The awake-skill
            // button gets index 2 and no record.
            mBC.SetInfinityHP(false);
            if (mAjilisi != null)
            {
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.ShowDialog, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.BattleTeachDialog.dialog_3_1), mAjilisi });
                yield return new WaitForSeconds(2.0f);
            }
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            OpenSpecialHero(mSpecialHero3ID, mAjilisi, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TeachPop.teach_3_aji));
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddAwakeTeachBtn, 2, true });
        }
        yield return null;
    }

    //克里司登場
    IEnumerator BattleT1_Step4()
    {
        if (mBC != null)
        {
            // Pauses twice, 0.5 s apart, shows Chris's pop-up for 2 s, then resumes time, fills
            // enemy mana to the maximum and forces Chris's awake skill. No UI touch is unlocked
            // here.
            yield return new WaitForSeconds(2.0f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            yield return new WaitForSeconds(0.5f);
            mBC.TimeGroupController.PauseAllGroupForRPS();

            OpenSpecialHero(mSpecialHero4ID, mChris, Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TeachPop.teach_4_chris));
            yield return new WaitForSeconds(2.0f);
            CloseSpecialHero();
            mBC.TimeGroupController.ResumeAllGroupTimeForRPS(null);

            mAC.AddMana(mAC.GetMaxMana(eBattleTeam.T_Enemy), eBattleTeam.T_Enemy);
            if (mChris != null)
            {
                mChris.UseActiveOrAwakeSkill(SkillEnum.eSkillType.awake, true, false, false);
            }
            // When this returns FighttingBtnID (mStep4ID), the next StartTurtoise call ends script
            // 1.
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
        }
        yield return null;
    }

    //完成教學
    IEnumerator BattleT1_End()
    {
        if (mBC != null)
        {
            // Waits three frames, reports the FighttingBtnID input to TeachingModule, then ends
            // the battle into "OPScenes_01". StopAllStep runs even when mBC is null.
            yield return null;
            yield return null;
            yield return null;TeachingModule.InputID_Occur_GetTeachingInputResult_static(TeachingModule.FighttingBtnID);
            mNowStepRecord = "-1";
            mBC.ForceEndBattle("OPScenes_01");
        }
        StopAllStep();
    }

    //=============================================================================================
    //  Turtoise2
    //============================================================================================= 
    //初始化
    IEnumerator BattleT2_Step0()
    {
        // Holds infinite HP for 3 s, then restores each enemy's slot-2 skill and gives the enemy
        // team one base mana cost.
        if (mBC != null)
        {
            mBC.SetInfinityHP(true);
            yield return new WaitForSeconds(3.0f);
            Actor[] enemys = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
            for (int i = 0; i < enemys.Length; i++)
            {
                enemys[i].memberData.ActorSkills[2] = mTeach2_activeSkill[i];
            }
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Enemy);
            // P2 skill use is turned off and NextActiveSkillTime is set to -1 before the singer is
            // forced to cast its active skill. Time is paused 0.7 s later.
            mSingingActor.memberData.SetUseP2Skill(false, mSingingActor);
            mSingingActor.actorData.NextActiveSkillTime = -1;
            mSingingActor.UseActiveOrAwakeSkill(SkillEnum.eSkillType.active, true, false, false);
            yield return new WaitForSeconds(0.7f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mNowStepRecord = "890000104";

            // The callback calls StartTurtoise with the record "890000104", which routes to
            // BattleT2_Step3.
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000104, () => { StartTurtoise(); return; });
        }
        yield return null;
    }

    //介紹哈比
    IEnumerator BattleT2_Step1()
    {
        if (mBC != null)
        {
            // Dereferences mT2_Habi without a check; that field is filled only in the script 3
            // branch, when a fifth hero exists.
            mT2_Habi.actorData.NextActiveSkillTime = -1;
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 4, mNowStepRecord });
        }
        yield return null;
    }

    //介紹冰凍，等待等待
    IEnumerator BattleT2_Step2()
    {
        if (mBC != null)
        {
            // After 0.5 s and a pause, teaching point 890000103's callback resumes time and starts
            // Step2_5 by name.
            yield return new WaitForSeconds(0.5f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000103, 
                () => { mBC.TimeGroupController.ResumeAllGroupTimeForRPS(null); StartCoroutine("BattleT2_Step2_5"); return; });
        }
        yield return null;
    }

    IEnumerator BattleT2_Step2_5()
    {
        // Lets the battle run 4 s, pauses, and re-enters StartTurtoise through teaching point
        // 890000104, which maps to Step3.
        yield return new WaitForSeconds(4.0f);
        mBC.TimeGroupController.PauseAllGroupForRPS();
        mNowStepRecord = "890000104";
        Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000104, () => { StartTurtoise(); return; });
    }

    //召喚火龍
    IEnumerator BattleT2_Step3()
    {
        if (mBC != null)
        {
            // Same pattern with the fire dragon (button index 2), but infinite HP is switched back
            // on here.
            mT2_FireDragon.actorData.NextActiveSkillTime = -1;
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            mBC.SetInfinityHP(true);
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 2, mNowStepRecord });
            
        }
        yield return null;
    }

    //翻頭像，等待等待2
    IEnumerator BattleT2_Step4()
    {
        // Has no mBC null check. All work after NeedPauseTime waits for teaching point 890000105,
        // whose callback sets Aji up with button index 1, turns infinite HP off and writes
        // mStep3ID_b2 itself instead of asking TeachingModule.
        mBC.SendMsgToUI(new object[] { eBattleShowEventType.NeedPauseTime });
        Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000105,
            () => {
                mT2_Aji.actorData.NextActiveSkillTime = -1;
                mBC.TimeGroupController.PauseAllGroupForRPS();
                mIsCanTouchUI = true;
                int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
                mAC.AddMana(manaCost, eBattleTeam.T_Player);
                mNowStepRecord = mStep3ID_b2;
                mBC.SetInfinityHP(false);
                mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 1, mNowStepRecord });
                return; });
        
        yield return null;

    }
    IEnumerator BattleT2_Step4_End()
    {
        // Turns infinite HP off half a second later and sets mIsEndB2_Step4.
        yield return new WaitForSeconds(0.5f);
        mBC.SetInfinityHP(false);
        mIsEndB2_Step4 = true;
    }

    //很危險嗎？＋三削
    IEnumerator BattleT2_Step5()
    {
        if (mBC != null)
        {
            // Takes the enemies' slot-2 skills away again without saving them; mTeach2_activeSkill
            // still holds the ones taken at script start.
            Actor[] enemys = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
            for (int i = 0; i < enemys.Length; i++)
            {
                enemys[i].memberData.ActorSkills[2] = null;
            }
            mBC.SetInfinityHP(true);
            yield return new WaitForSeconds(3.0f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mNowStepRecord = "890000107";
            // Re-enters StartTurtoise with the record "890000107" once that teaching point fires.
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000107, () => { StartTurtoise(); return; });
        }
        yield return null;

    }



    //奧義
    IEnumerator BattleT2_Step6()
    {
        if (mBC != null)
        {
            mBC.SetInfinityHP(false);
            // Hands back Zax's slot-7 awake skill, sets NextAwakeAtkTime to -1 and fills player
            // mana to the maximum before pausing for the awake tutorial.
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddAwakeTeachBtn, 0, true });
            mT2_Zax.memberData.ActorSkills[7] = mTeach2_awakeSkill;
            mIsCanTouchUI = true;
            mT2_Zax.actorData.NextAwakeAtkTime = -1;
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mAC.SetMaxMana(eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();

        }
        yield return null;
    }

    //終了化
    IEnumerator BattleT2_Step7()
    {
        // Restores the awake skill, which after Step6 writes the same skill again, clears infinite
        // HP and resumes time. It then reports teaching point 890000109 with no callback and stops
        // the script.
        yield return new WaitForSeconds(0.5f);
        if (mT2_Zax != null)
            mT2_Zax.memberData.ActorSkills[7] = mTeach2_awakeSkill;
        mBC.SetInfinityHP(false);
        mBC.TimeGroupController.ResumeAllGroupTimeForRPS(null);
        Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000109);
        StopAllStep();

        TeldatiaThread.Start(DelayCallEnd());
    }

    IEnumerator DelayCallEnd()
    {
        yield return new WaitForSeconds(1f);
    }


    //初始化を上げる
    IEnumerator BattleT3_Step0()
    {
        // Same as BattleT2_Step0 except for the record "890000102", which makes StartTurtoise
        // continue with BattleT3_Step1.
        if (mBC != null)
        {
            mBC.SetInfinityHP(true);
            yield return new WaitForSeconds(3.0f);
            Actor[] enemys = mAC.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
            for (int i = 0; i < enemys.Length; i++)
            {
                enemys[i].memberData.ActorSkills[2] = mTeach2_activeSkill[i];
            }
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Enemy);
            mSingingActor.memberData.SetUseP2Skill(false, mSingingActor);
            mSingingActor.actorData.NextActiveSkillTime = -1;
            mSingingActor.UseActiveOrAwakeSkill(SkillEnum.eSkillType.active, true, false, false);
            yield return new WaitForSeconds(0.7f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mNowStepRecord = "890000102";

            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000102, () => { StartTurtoise(); return; });
        }
        yield return null;
    }

    //紹介ハビ
    IEnumerator BattleT3_Step1()
    {
        if (mBC != null)
        {
            // Needs mT2_Habi, cached from player slot 4; uses button index 4 to match that slot.
            mT2_Habi.actorData.NextActiveSkillTime = -1;
            mBC.TimeGroupController.PauseAllGroupForRPS();
            mIsCanTouchUI = true;
            int manaCost = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BaseManaCost);
            mAC.AddMana(manaCost, eBattleTeam.T_Player);
            mNowStepRecord = Singleton<TeachingModule>.Ins.GetCurrentEnableTeachingInputID();
            mBC.SendMsgToUI(new object[] { eBattleShowEventType.AddTeachBtn, 4, mNowStepRecord });
        }
        yield return null;
    }

    IEnumerator BattleT3_Step2()
    {
        if (mBC != null)
        {
            // The record is set to FighttingBtnID before the teaching point. Its callback is
            // empty, so Step3 starts only when StartTurtoise is next called.
            yield return new WaitForSeconds(0.5f);
            mBC.TimeGroupController.PauseAllGroupForRPS();
            Singleton<BattleCenter>.Ins.SendMsgToUI(new object[] { eBattleShowEventType.Turtorial_ShowAutoAndSpeed });
            mNowStepRecord = TeachingModule.FighttingBtnID;

            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000103, () => { return; });

        }
        yield return null;
    }

    IEnumerator BattleT3_Step3()
    {
        // Waits one frame, then clears button click state, unlocks touch, resumes time, turns
        // infinite HP off and ends script 3 through StopAllStep.
        yield return null;
        mBC.SendMsgToUI(new object[] { eBattleShowEventType.ResetAllBtnClick });
        mIsCanTouchUI = true;
        mBC.TimeGroupController.ResumeAllGroupTimeForRPS(null);
        mBC.SetInfinityHP(false);
        StopAllStep();
    }
}
