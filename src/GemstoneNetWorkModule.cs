/*
 * Sends gemstone and astrolabe requests to the server through NetWorkModule and applies each reply
 * to GemstoneModule, AstrolabeModule and the shared game resources. Every public Request method
 * turns the loading view on before sending and turns it off at the end of its reply callback. Each
 * reply's numeric error code goes through a static TransErrBy table, or an inline check, to become
 * an eResErrCode. On success the code applies returned items, updates gem and astrolabe state, and
 * then runs the caller's action. On any other result, OnErrorSituation shows a dialog or opens a
 * currency purchase window. The nested UseGemData, GemEvolutionData and GemLevelUpData classes
 * build the outgoing packet and carry the gems that the callback needs afterward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using eGameText;

public class GemstoneNetWorkModule : DataModuleBase
{
    //============================[Ref]:

    GemstoneModule     m_GemstoneModule;
    LoadingViewModule  m_LoadingViewModule;
    NetWorkModule      m_NetWorkModule;
    
    //============================[Data]:
    Astrolabe[] m_aryOfAllAstrolabeForRole;

    //============================[Event]:
    Action  m_ErrResAction;

    /// <summary>
    /// Fills the three cached module references. Every Request method dereferences
    /// m_LoadingViewModule and m_NetWorkModule, so this must run before any request is made.
    /// </summary>
    void Start () 
	{
        m_GemstoneModule         = Singleton<GemstoneModule>.Ins;
        m_LoadingViewModule      = Singleton<LoadingViewModule>.Ins;
        m_NetWorkModule          = Singleton<NetWorkModule>.Ins;
	}
    //========================================================[Public]:

    public enum eResErrCode
    {
        /// <summary>
        /// TransErrBy returns this for any code it does not list. OnErrorSituation has no case for
        /// it, so the generic dialog shows the raw server number.
        /// </summary>
        None,                       //原始傳回的數字
        Success,
        Error_TargetGemData,
        Error_StuffGemData,
        Error_Operate,
        Error_RoleMain_AstrolabeData,
        Error_TonedSettingData,
        /// <summary>
        /// UseGemData maps server code -4 here. OnErrorSituation has no case for it, so it falls to
        /// the default and shows the undefined-code dialog with the raw number.
        /// </summary>
        NonAchieve_ResourceRequest,
        /// <summary>
        /// When handled, this opens the diamond purchase window instead of showing a text dialog.
        /// </summary>
        NonAchieve_DiamondRequest, 
        NonAchieve_CoinRequest,
        /// <summary>
        /// GemEvolutionData maps -7 here. The dialog says the gem must be at full level before this
        /// action.
        /// </summary>
        NonAchieve_MaxLvOfGem,
        /// <summary>
        /// GemLevelUpData maps -8 here. The dialog formats the data-error text with the gem phrase.
        /// </summary>
        HaveBeen_MaxLvOfGem,
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// Asks for the role's astrolabes with an empty OpenGemPlatePacket. The reply is handed
    /// straight to AstrolabeModule without reading an error code. The caller's action runs before
    /// the loading view is hidden.
    /// </summary>
    public void RequestAllOfAstrolabeForRole(Action iActionAfterGetAllAstrolabeData)
    {
        m_LoadingViewModule.Loading(true);
        m_NetWorkModule.SendPacket(new OpenGemPlatePacket(), (iResPackt)=> 
        {
            Singleton<AstrolabeModule>.Ins.Rest_AstrolableBy(iResPackt.OpenGemPlateRes);
            iActionAfterGetAllAstrolabeData();
            m_LoadingViewModule.Loading(false);
        });

    }

    /// <summary>
    /// 輸送報包查詢背包內的"寶石"<br/>
    /// --- iNextActionAfterGetGemstonesInBag: 拿到背包內寶石 之後 要作的動作<br/>
    /// </summary>
    public void RequestGemstonesInBag(Action iNextActionAfterGetGemstonesInBag)
    {
        m_LoadingViewModule.Loading(true);
        // Builds a GemBagPacket with no fields. In the reply, the bag is refreshed first, so the
        // caller's action sees the updated gems.
        m_NetWorkModule.SendPacket(new GemBagPacket(), (iResPacket)=> 
        {
            OnGemstonesInBagRes(iResPacket);
            iNextActionAfterGetGemstonesInBag();
            m_LoadingViewModule.Loading(false);
        });
    }

    void OnGemstonesInBagRes(RootPacket iRes)
    {
        // Gives the server's gem list to GemstoneModule as the bag contents.
        m_GemstoneModule.SetGemsFromServer(iRes.GemBagRes.gemList);
    }

    /// <summary>
    /// 輸送封包要求使用"寶石"
    /// </summary>
    public void RequestUseGemstone(UseGemData iUseGemData)
    {
        m_LoadingViewModule.Loading(true);
        // The packet is read from iUseGemData as it is at this moment.
        // SetConventionCodeAndGemstone, SetPosition_GemLocation and SetRoleData must all have been
        // called before this point.
        m_NetWorkModule.SendPacket(iUseGemData.UseGemPacket, (iRootPacket)=> 
        {
            UseGemRes res = iRootPacket.UseGemRes;
            eResErrCode eErrorEnum = UseGemData.TransErrBy(res.errorCode);
            if(IsOnErrorSituation(eErrorEnum))
            {
                OnErrorSituation(eErrorEnum, res.errorCode);
            }
            else 
            {
                // Records the gem returned by the server first, because the unload branch reads
                // UnloadGem right after.
                iUseGemData.OnUseGemRes(res);
                if(iUseGemData.IsEquipGem())
                {
                    // Equip path: places EquipGem in the astrolabe slot given by the packet
                    // number, then takes that gem out of the bag. No resource items are applied on
                    // this path.
                    Singleton<AstrolabeModule>.Ins.OnEquipGemEvent(iUseGemData.TargetAstrolabe, iUseGemData.TargetPosition, iUseGemData.EquipGem);
                    Singleton<GemstoneModule>.Ins.RemoveGem(iUseGemData.EquipGem);
                }
                else
                {
                    // Unload path, for either unload type: applies the returned items, clears the
                    // slot, and puts the unloaded gem back into the bag.
                    SetGameResource(res.itemList);
                    Singleton<AstrolabeModule>.Ins.OnUnloadGemEvent(iUseGemData.TargetAstrolabe, iUseGemData.TargetPosition);
                    m_GemstoneModule.ReturnGem(iUseGemData.UnloadGem);
                }
                // The caller's action runs only on success. The loading view is hidden on both the
                // success and the error path.
                iUseGemData.ExcuteResponseAction();
            }
            m_LoadingViewModule.Loading(false);
        });
    }

    /// <summary>
    /// 輸送封包要求出售"寶石"
    /// </summary>
    public void RequestSellGemstone(Gemstone[] iAryOfSellGemstones, Action iResponeAction)
    {
        m_LoadingViewModule.Loading(true);
        SellGemPacket sellGemPacket = new SellGemPacket();
        // Converts the selected gems into packet entries. The same array is used after a
        // successful reply to remove those gems locally.
        sellGemPacket.sellGemData.AddRange(Gemstone.GetLzt_TranslateOf(iAryOfSellGemstones));
        m_NetWorkModule.SendPacket(sellGemPacket, (iRootPacket)=> 
        {
            SellGemRes res = iRootPacket.SellGemRes;
            int iErrorCode = iRootPacket.SellGemRes.errorCode;
            // Selling checks codes inline: 0 is success and -1 means bad target gem data. Any
            // other code, for example -3, goes to the generic dialog as "undefined code" followed
            // by -3.
            if(iErrorCode == 0)
            {
                SetGameResource(res.itemList);
                // Local gems are removed only after the server confirms. On an error the bag is
                // left unchanged and iResponeAction is not called.
                m_GemstoneModule.RemoveGem(iAryOfSellGemstones);
                iResponeAction();
            }
            else if(iErrorCode == -1)
                OnErrorSituation(eResErrCode.Error_TargetGemData);
            else
                OnErrorSituation(eResErrCode.None, iErrorCode);

            m_LoadingViewModule.Loading(false);
        });
    }

    /// <summary>
    /// Handles the reply for all three evolution actions, branching on the convention code stored
    /// in iEvolutionGem. Only Evolution and Toned apply returned items. The final else branch is
    /// Replace, which equips ReplaceGem into RoleAstrolabe at the packet position and removes it
    /// from the bag. RoleAstrolabe is set only by SetRoleData.
    /// </summary>
    void OnGemEvolutionRes(GemEvolutionRes iRes, GemEvolutionData iEvolutionGem)
    {
        eResErrCode eErrorEnum = GemstoneNetWorkModule.GemEvolutionData.TransErrBy(iRes.errorCode);
        if(IsOnErrorSituation(eErrorEnum))
            OnErrorSituation(eErrorEnum, iRes.errorCode);
        else 
        {
            if (iEvolutionGem.eType == GemEvolutionData.eConventionCode.Evolution)
            {
                SetGameResource(iRes.itemList);
                // OnPromoteGem returns the resulting gem. It is stored on iEvolutionGem so the
                // response action run below can read it.
                Gemstone iPromoteGem = m_GemstoneModule.OnPromoteGem(iEvolutionGem.TargetGem, iEvolutionGem.StuffGem);
                iEvolutionGem.PromoteGem = iPromoteGem;
            }
            else if(iEvolutionGem.eType == GemEvolutionData.eConventionCode.Toned)
            {
                SetGameResource(iRes.itemList);
                // The dyed result is stored in TonedGem for the response action, the same way
                // PromoteGem is for evolution.
                iEvolutionGem.TonedGem = m_GemstoneModule.OnTonedGem(iEvolutionGem.TargetGem, iEvolutionGem.StuffGem);
            }
            else 
            {
                Singleton<AstrolabeModule>.Ins.OnEquipGemEvent(iEvolutionGem.RoleAstrolabe, iEvolutionGem.TargetPosition, iEvolutionGem.ReplaceGem);
                m_GemstoneModule.RemoveGem(iEvolutionGem.ReplaceGem);
            }
            iEvolutionGem.ExcuteResponseAction();
        }
    }

    /// <summary>
    /// 輸送封包要求做"寶石"的"進化/替換/染印"
    /// </summary>
    public void RequestGemstoneEvolution(GemEvolutionData iGemEvolutionData)
    {
        m_LoadingViewModule.Loading(true);
        m_NetWorkModule.SendPacket(iGemEvolutionData.GemEvolutionPacket, (iRootPacket)=> 
        {
            // The reply handling is split into OnGemEvolutionRes. The loading view is hidden after
            // it returns, whatever the outcome.
            OnGemEvolutionRes(iRootPacket.GemEvolutionRes, iGemEvolutionData);
            m_LoadingViewModule.Loading(false);
        });
    }

    /// <summary>
    /// 輸送封包要求強化"寶石"
    /// </summary>
    public void RequestGemstoneStrenght(GemLevelUpData iGemLvUpData)
    {
        m_LoadingViewModule.Loading(true);
        m_NetWorkModule.SendPacket(iGemLvUpData.GemLevelUpPacket, (iRootPacket)=> 
        {
            GemLevelUpRes res = iRootPacket.GemLevelUpRes;
            // Uses the level-up table, in which -8 means the gem is already at max level and -3 is
            // not listed.
            eResErrCode eErrorEnum = GemstoneNetWorkModule.GemLevelUpData.TransErrBy(res.errorCode);
            if(IsOnErrorSituation(eErrorEnum))
                OnErrorSituation(eErrorEnum, res.errorCode);
            else
            {
                SetGameResource(res.itemList);
                // The sacrifice list is copied to an array only here, at reply time. The object
                // holds the caller's own List, so any change the caller makes to it after sending
                // also changes what is strengthened locally.
                m_GemstoneModule.OnStrengthGem
                (
                    iGemLvUpData.TargetGem, iGemLvUpData.LztOfSacrificeGem.ToArray()
                );
                iGemLvUpData.ExcuteResponseAction();
            }
            m_LoadingViewModule.Loading(false);
        });
    }
		
    /// <summary>
    /// 每次"升級/進階"之後"寶石"相關的"星盤"會有一些影響
    /// </summary>
    public void RequestAstrolabeUpgrade(int iRoleSID, Astrolabe iTargetAstrolabe, Action iResponeAction)
    {
        m_LoadingViewModule.Loading(true);
        // The packet is built inline from the role serial and the astrolabe ID, so no nested data
        // class is involved.
        m_NetWorkModule.SendPacket(new GemPlateLevelUpPacket { roleSID = iRoleSID, gemPlateID = iTargetAstrolabe.ID }, 
        (iRootPacket)=> 
        {
            GemPlateLevelUpRes res = iRootPacket.GemPlateLevelUpRes;
            int iErorrCode = res.errorCode;
            // Codes are checked inline: 0 is success, -2 gives data-error text with 2, and -5
            // gives data-error text with 3. Anything else shows the raw code.
            if(iErorrCode == 0)
            {
                SetGameResource(res.itemList);
                Singleton<AstrolabeModule>.Ins.OnAstrolabeUpgrage(iTargetAstrolabe);
                iResponeAction();
            }   
            else if(iErorrCode == -2)
                OnErrorSituation(eResErrCode.Error_StuffGemData);
            else if(iErorrCode == -5)
                OnErrorSituation(eResErrCode.Error_RoleMain_AstrolabeData);
            else
               OnErrorSituation(eResErrCode.None, iErorrCode); //其它部分的錯誤都給出紅字 表示有問題
            
            m_LoadingViewModule.Loading(false);
        });
    }
    //==================================================================[Logic]:
    
    void SetGameResource(List<GetObjClass> iLzt_GetObjClz)
    {
        // Passes the reply's item list through RPSUtility conversion and writes the result into
        // the data modules. The value this call returns is not used.
        RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iLzt_GetObjClz));
    }

    bool IsOnErrorSituation(eResErrCode ieResErrCode)
    {
        // Everything except Success counts as an error, including None.
        return !(ieResErrCode == eResErrCode.Success);
    }

    /// <summary>
    /// Tries the specific handling first. Only when that overload reports no match is the generic
    /// dialog shown. For example, code -9 mapped to None shows the undefined-code text followed by
    /// "-9".
    /// </summary>
    void OnErrorSituation(eResErrCode ieResErrCode, int iOriginalErrCode)
    {
        if(OnErrorSituation(ieResErrCode))  //能做的部分 扣除 就是紅色字 做出來 (應該只有不能處理的內容才會出現)
        {
            Singleton <GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog
            (
                SystemTitle(),
                DialogTxt (DialogSentence.message_undefine_code) + iOriginalErrCode
            );
        }
    }

    /// <summary>
    /// Returns false when a case handled the error and true when none matched. The data-error cases
    /// append a digit from 1 to 5 to the same message, for example Error_StuffGemData gives the
    /// message followed by "2". Success, None and NonAchieve_ResourceRequest reach the default
    /// case.
    /// </summary>
    bool OnErrorSituation(eResErrCode ieResErrCode)
    {
        switch (ieResErrCode)
        {
            case eResErrCode.Error_TargetGemData:
                ShowSystemDialogView( DialogTxt(DialogSentence.message_data_error) + 1);
                break;
            case eResErrCode.Error_StuffGemData:
                ShowSystemDialogView( DialogTxt(DialogSentence.message_data_error) + 2);
                break;
            case eResErrCode.Error_RoleMain_AstrolabeData:
                ShowSystemDialogView( DialogTxt(DialogSentence.message_data_error) + 3);
                break;
            case eResErrCode.Error_TonedSettingData:
                ShowSystemDialogView( DialogTxt(DialogSentence.message_data_error) + 4);
                break;
            case eResErrCode.Error_Operate:
                ShowSystemDialogView( DialogTxt(DialogSentence.message_data_error) + 5);
                break;
            case eResErrCode.HaveBeen_MaxLvOfGem:
                // Here message_data_error is used as a format string, with the gem phrase filling
                // its placeholder.
                ShowSystemDialogView( string.Format( DialogTxt(DialogSentence.message_data_error), UIGameTxt(eGameText.UIPhrase.Global.gem)));
                break;
            case eResErrCode.NonAchieve_CoinRequest:
                // Too few coins opens the coin purchase window in place of a text dialog.
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow( eCurrencyType.Coin );
                break;
            case eResErrCode.NonAchieve_DiamondRequest:
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow( eCurrencyType.Diamond );
                break;
            case eResErrCode.NonAchieve_MaxLvOfGem:
                // Formats the "not full level" sentence with the gem phrase.
                ShowSystemDialogView(string.Format( DialogTxt (DialogSentence.message_not_full_lv_cant_do_next), UIGameTxt(eGameText.UIPhrase.Global.gem)) );
                break;
            default:
                return true;
        }
        return false;
    }

    #region [Concentrate] 

    /// <summary>
    /// Every dialog from this module uses this system title.
    /// </summary>
    string SystemTitle()
    {
        return DialogTxt(DialogSentence.title_system);
    }

    /// <summary>
    /// Looks up a dialog sentence in SettingsModule's game text.
    /// </summary>
    string DialogTxt(DialogSentence iDialog)
    {    
        return Singleton<SettingsModule>.Ins.GetGameText(iDialog);
    }

    /// <summary>
    /// Takes object so that UIPhrase values can be passed to the same text lookup.
    /// </summary>
    string UIGameTxt(object iUIGameTxt)
    {
        return Singleton<SettingsModule>.Ins.GetGameText(iUIGameTxt);
    }

    /// <summary>
    /// Looks up the sentence, then shows it in a one-button OK dialog.
    /// </summary>
    void ShowSystemDialogView(DialogSentence iDialog_Content)
    {
        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog
        (
            SystemTitle(),
            DialogTxt(iDialog_Content)
        );
    }

    /// <summary>
    /// Shows already-built text, such as messages with appended digits, without looking it up.
    /// </summary>
    void ShowSystemDialogView(string iDialog_Content)
    {
        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog
        (
            SystemTitle(),
            iDialog_Content
        );
    }

    #endregion

    //==================================================================[Data_Type]:
    public class UseGemData : PacketDataBase
    {
        /// <summary>
        /// Created by SetConventionCodeAndGemstone. The position and role setters write into it, so
        /// they must be called after that method.
        /// </summary>
        private UseGemPacket m_UseGemPacket;
        private Gemstone     m_equipGem;
        private Astrolabe    m_roleAstrolabe;            //裝備的星盤
        private RoleMain     m_requestRole;
        /// <summary>
        /// Set only from the server reply in OnUseGemRes. It has no value before a reply arrives.
        /// </summary>
        private Gemstone     m_unloadGem;

        //[Get_Set]:
        public UseGemPacket UseGemPacket 
        {
            get
            {
                return m_UseGemPacket;
            }
        }

        public RoleMain TargetRole
        {
            get
            {
                return m_requestRole;
            }
        }

        public Astrolabe TargetAstrolabe
        {
            get
            {
                return m_roleAstrolabe;
            }
        }

        /// <summary>
        /// Read back from the packet, so it is the value given to SetPosition_GemLocation.
        /// </summary>
        public int TargetPosition
        {
            get
            {
                return UseGemPacket.number;
            }
        } 

        public Gemstone EquipGem 
        {
            get 
            {
                return m_equipGem;
            }
        }

        /// <summary>
        /// Replaces any earlier packet, so position and role must be set again afterward. The eType
        /// value is sent as actionType, and the gem is stored both locally and in the packet.
        /// </summary>
        public void SetConventionCodeAndGemstone(eType ieType, Gemstone iEquipGem)
        {
            m_equipGem = iEquipGem;
            m_UseGemPacket = new UseGemPacket 
            { 
                actionType = (int)ieType,
                useGemData = iEquipGem
            };
        }

        public void SetPosition_GemLocation(int iPositionID)
        {
            m_UseGemPacket.number = iPositionID;
        }

        /// <summary>
        /// Keeps the role and astrolabe for the reply handler and copies the role serial and
        /// astrolabe ID into the packet.
        /// </summary>
        public void SetRoleData(RoleMain iRequestRole, Astrolabe iRoleAstrolabe)
        {
            m_requestRole = iRequestRole;
            m_roleAstrolabe = iRoleAstrolabe;
            
            m_UseGemPacket.roleSID    = iRequestRole.serialID ;
            m_UseGemPacket.gemPlateID = iRoleAstrolabe.ID;
            
        }

        public Gemstone UnloadGem
        {
            get
            {
                return m_unloadGem;
            }
        }

        /// <summary>
        /// 在server端收到respond之後幹些什麼 <br/>
        /// ---iUseGemRes: 查看通訊協定內容
        /// </summary>
        public void OnUseGemRes(UseGemRes iUseGemRes)
        {
            // Casts the reply's unloaded gem data to Gemstone.
            m_unloadGem = (Gemstone)iUseGemRes.unLoadGemData;
        }

        public bool IsEquipGem()
        {
            // Only Equip (1) counts as equipping. Both unload types, 2 and 3, take the unload
            // branch.
            return UseGemPacket.actionType == (int)UseGemData.eType.Equip;
        }

        public bool IsUnloadGem()
        {
            return !IsEquipGem();
        }

        public enum eType
        {
            Equip = 1,
            Unload_CostCoin = 2,
            Unload_CostDiamon = 3,
        }

        /// <summary>
        /// Maps 0, -1, -3, -4 and -5. Any other code, including -2, becomes None and is shown raw.
        /// </summary>
        public static eResErrCode TransErrBy(int iErrorCode)
        {
            switch(iErrorCode)
            {
                case 0 :
                    return eResErrCode.Success;
                case -1:
                    return eResErrCode.Error_TargetGemData;
                case -3:
                    return eResErrCode.Error_Operate;
                case -4:
                    return eResErrCode.NonAchieve_ResourceRequest;
                case -5 :
                    return eResErrCode.Error_RoleMain_AstrolabeData;
                default :
                    return eResErrCode.None;
            }
        }
    }

    public class GemEvolutionData : PacketDataBase
    {
        private Gemstone m_targetGem;
        private Gemstone m_stuffGem;
        /// <summary>
        /// Set only by OnReplaceGemSetting. It stays empty for evolution and toning.
        /// </summary>
        private Gemstone m_replaceGem;

        private GemEvolutionPacket m_GemEvolutionPacket;
        private eConventionCode    m_ConventionCode;

        private Astrolabe m_RoleAstrolabe;

        public Gemstone TargetGem
        {
            get 
            {
                return m_targetGem;
            }
        }

        /// <summary>
        /// Filled by OnGemEvolutionRes after a successful evolution, for the response action to
        /// read.
        /// </summary>
        public Gemstone PromoteGem 
        {
            get;
            set;
        }

        public Gemstone TonedGem 
        {
            get;
            set;
        }

        public Gemstone StuffGem
        {
            get 
            {
                return m_stuffGem;
            }
        }

        public Gemstone ReplaceGem
        {
            get 
            {
                return m_replaceGem;
            }    
        }

        public GemEvolutionPacket GemEvolutionPacket
        {
            get 
            {
                return m_GemEvolutionPacket;
            }
        }

        public eConventionCode eType
        {
            get 
            {
                return m_ConventionCode;
            }   
        }

        public void OnPromoteGemSetting(Gemstone iTargetGem, Gemstone iStuffGem)
        {
            SetConventionCodeAndGemstone(eConventionCode.Evolution, iTargetGem, iStuffGem); 
        }

        public void OnTonedGemSetting(Gemstone iTargetGem, Gemstone iStuffGem)
        {
            SetConventionCodeAndGemstone(eConventionCode.Toned, iTargetGem, iStuffGem);
        }

        /// <summary>
        /// For replacement, the new gem is also sent as the stuff gem, and the original gem is sent
        /// as the target.
        /// </summary>
        public void OnReplaceGemSetting(Gemstone iOriginalGem, Gemstone iReplaceGem)
        {
            m_replaceGem = iReplaceGem;
            SetConventionCodeAndGemstone
            (
                eConventionCode.Replace, 
                iOriginalGem, 
                iReplaceGem
            );
        }

        /// <summary>
        /// Builds a fresh packet each call, which drops any earlier position or role. The
        /// convention code is sent as actionType and later decides the reply branch.
        /// </summary>
        private void SetConventionCodeAndGemstone(eConventionCode iEnum_ConventionCode, Gemstone iTargetGem, Gemstone iStuffGem)
        {
            m_targetGem  = iTargetGem;
            m_stuffGem   = iStuffGem;
            m_ConventionCode = iEnum_ConventionCode;
            m_GemEvolutionPacket = new GemEvolutionPacket 
            {
                actionType  = (int)iEnum_ConventionCode,
                evoGemData  = iTargetGem,
                stuffGemData = iStuffGem,
            };
        }

        /// <summary>
        /// Read back from the packet number set by SetPosition_GemLocation.
        /// </summary>
        public int TargetPosition
        {
            get
            {
                return m_GemEvolutionPacket.number;
            }
        }

        public void SetPosition_GemLocation(int iPositionID)
        {
            m_GemEvolutionPacket.number = iPositionID;
        }

        public Astrolabe RoleAstrolabe
        {
            get 
            {
                return m_RoleAstrolabe;
            }   
        }

        /// <summary>
        /// Stores only the astrolabe locally, for the Replace branch. The role's serial goes into
        /// the packet only.
        /// </summary>
        public void SetRoleData(RoleMain iRequestRole, Astrolabe iRoleAstrolabe)
        {
            m_RoleAstrolabe = iRoleAstrolabe;
            
            m_GemEvolutionPacket.roleSID    = iRequestRole.serialID ;    
            m_GemEvolutionPacket.gemPlateID = iRoleAstrolabe.ID;       
        }

        /// <summary>
        /// These values are sent to the server as actionType.
        /// </summary>
        public enum eConventionCode
        {
            Toned = 1,                                                          // 染印.
            Evolution = 2,                                                      // 進化.
            Replace = 3,                                                        // 替換.
        }

        /// <summary>
        /// Maps 0, -1, -2, -3, -5, -6 and -7. Any other code, including -4 and -8, becomes None.
        /// </summary>
        public static eResErrCode TransErrBy(int iErrorCode)
        {
            switch(iErrorCode)
            {
                case 0 :
                    return eResErrCode.Success;
                case -1:
                    return eResErrCode.Error_TargetGemData;
                case -2:
                    return eResErrCode.Error_StuffGemData;  //沒見過
                case -3:
                    return eResErrCode.Error_Operate;
                case -5 :
                    return eResErrCode.Error_RoleMain_AstrolabeData;
                case -6:
                    return eResErrCode.Error_TonedSettingData;
                case -7:
                    return eResErrCode.NonAchieve_MaxLvOfGem;
                default :
                    return eResErrCode.None;
            }
        }
    }

    public class GemLevelUpData : PacketDataBase
    {
        private Gemstone        m_TargetGem;
        /// <summary>
        /// Holds the caller's list itself, not a copy. It is used for the packet now and for local
        /// strengthening at reply time.
        /// </summary>
        private List<Gemstone>  m_LztOfSacrificeGem;
        private GemLevelUpPacket m_GemLevelUpPacket;
        
        public Gemstone       TargetGem
        {
            get 
            {
                return m_TargetGem;
            }
        }

        public List<Gemstone> LztOfSacrificeGem
        {
            get 
            {
                return m_LztOfSacrificeGem;
            }
        }

        public GemLevelUpPacket GemLevelUpPacket
        {
            get 
            {
                return m_GemLevelUpPacket;
            }
        }

        /// <summary>
        /// The packet's number starts at -1 and keeps that value until SetPosition_GemLocation is
        /// called. The stuff gem entries are converted from the sacrifice list once, here.
        /// </summary>
        public void OnStrengthGemSetting(Gemstone iStrengthGem, List<Gemstone> iLzt_SacrificeGem)
        {
            m_TargetGem           = iStrengthGem;
            m_LztOfSacrificeGem   = iLzt_SacrificeGem;
            m_GemLevelUpPacket = new GemLevelUpPacket
            {
                mainGemData = m_TargetGem  ,
                number = -1
            };
            m_GemLevelUpPacket.stuffGemData.AddRange( Gemstone.GetLzt_TranslateOf(m_LztOfSacrificeGem));
        }

        /// <summary>
        /// Copies the role serial and astrolabe ID into the packet only. Nothing is kept on the
        /// object.
        /// </summary>
        public void SetRoleData(RoleMain iRequestRole, Astrolabe iRoleAstrolabe)
        {
            m_GemLevelUpPacket.roleSID    = iRequestRole.serialID ;
            m_GemLevelUpPacket.gemPlateID = iRoleAstrolabe.ID;
            
        }

        public void SetPosition_GemLocation(int iIdx_Position)
        {
            m_GemLevelUpPacket.number = iIdx_Position;
        }

        /// <summary>
        /// Maps 0, -1, -2, -5 and -8. Any other code, including -3, becomes None and is shown raw.
        /// </summary>
        public static eResErrCode TransErrBy(int iErrorCode)
        {
            switch(iErrorCode)
            {
                case 0 :
                    return eResErrCode.Success;
                case -1:
                    return eResErrCode.Error_TargetGemData;
                case -2:
                    return eResErrCode.Error_StuffGemData;  //沒見過
                case -5 :
                    return eResErrCode.Error_RoleMain_AstrolabeData;
                case -8 :
                    return eResErrCode.HaveBeen_MaxLvOfGem;
                default :
                    return eResErrCode.None;
            }
        }
    }

}
