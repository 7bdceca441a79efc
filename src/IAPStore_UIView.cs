/*
 * Runs the in-app purchase store screen: a VIP progress header, one purchase row per cash item,
 * optional subscription panels, a promotional banner and an animated NPC drawn through a
 * render-texture camera. Start sets up the fixed UI and then asks IAPStoreNetWorkModule for the
 * cash item list; its callback fills the VIP header, builds the rows and sets first-purchase tags,
 * and when subscriptions are enabled it chains a second request for the subscription list before
 * UIInitEnd runs. The rows and panels read the lists held by IAPModule and find their data by
 * position, so child order must match list order. Purchases go through IAPModule.BuyProduct and
 * then a server packet, after which the header and rows are refreshed; the NPC's animation and
 * dialog follow the shared IAPModule.m_NPCStatesType value. exit undoes the screen's effects on
 * shared state: it restores the home scene, destroys the camera, stops the talk loop and clears
 * both IAPModule lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UISpace;
using System;
using com.teldatia.game.protobuf;

public partial class IAPStore_UIView : MainUIBase
{
    #region define

    /// <summary>
    /// ID passed to every IAPModule NPC lookup in this view: model name, animation list, animation
    /// name and dialog.
    /// </summary>
    const int GreedNpcID = 397000008;

    /// <summary>
    /// These values are used as indexes into m_topVipObj, which is built from str_Viptop, so each
    /// value must stay at the same position as its name in that array.
    /// </summary>
    enum eUITop
    {
        playerVip = 0,
        nextVip,
        needVipExp,
        vipUIObj,
        maxVipText,
        bar,
        barExpText,
        goVipBtn,
    };
    /// <summary>
    /// Child names searched under m_topObj when VIP is on, in the order eUITop indexes them.
    /// </summary>
    string[] str_Viptop = new string[]
    {
        "Gift_Hv_Root",
        "Next_Gift_Hv_Root",
        "diamond_num_Text",
        "normal",
        "maxVipText",
        "VIP_Bar_img",
        "VIP_Bar_Text",
        "VIP_BTN"
    };

    /// <summary>
    /// Icon prefab names for the purchase rows. SetBuyBtn reads entry i for cash item i, so the
    /// cash item list is expected to have no more than these eight entries.
    /// </summary>
    string[] str_iconAsset = new string[]
    {
        "diamond_08_Icon",
        "diamond_07_Icon",
        "diamond_06_Icon",
        "diamond_05_Icon",
        "diamond_04_Icon",
        "diamond_03_Icon",
        "diamond_02_Icon",
        "diamond_01_Icon"
    };
    #region private GameObject

    GameObject m_backHomeBtn;

    GameObject m_listMain;

    GameObject m_listSample;

    GameObject m_topObj;

    GameObject m_subscriptionUIObj;

    /// <summary>
    /// Filled only in the VIP-on branch of Start; SetTop, its only reader, is reached only through
    /// VipContent when VIP is on.
    /// </summary>
    GameObject[] m_topVipObj;

    /// <summary>
    /// Clamped by VipContent to the range 0 to maxVipLv before SetTop reads it.
    /// </summary>
    int playerNowVip;
    /// <summary>
    /// Replaced in VipContent by the VipData row count minus one, so the last row is the top level.
    /// </summary>
    int maxVipLv = 15;

    /// <summary>
    /// Assigned in an asynchronous callback and stays null until then, which is why exit checks it
    /// before destroying.
    /// </summary>
    GameObject m_role3DCamera;
    GameObject m_role3DCameraRoot;
    GameObject m_npcTalkText;

    GameObject m_subscribeDetal;
    GameObject m_subscriptionDetailMain;
    GameObject m_subscriptionDetailSample;
    GameObject m_bannerRoot;

    #endregion

    #region define Animation

    /// <summary>
    /// Both are set only after PlayNpcHelloAnimator's half-second wait; NpcStatesUpdate relies on
    /// m_AnimatorController already existing.
    /// </summary>
    private Animator m_Animator;

    private AnimatorController m_AnimatorController;

    #endregion

    /// <summary>
    /// Cleared by CanClickCheck and set again by DelayClick, so buy clicks are accepted at most
    /// once per half second.
    /// </summary>
    bool canClick = true;
    /// <summary>
    /// Full bar width read in Start before SetTop shrinks the bar; all bar widths are scaled from
    /// this value.
    /// </summary>
    float m_progressBar_MaxPix = 1;

    // 订阅卡
    GameObject m_subscriptionBanner;

    /// <summary>
    /// Placeholders until GetBanner's downloads replace them; setBanner may run before that and
    /// show the placeholder.
    /// </summary>
    Sprite banner_first_sprite = new Sprite();
    Sprite banner_activity_sprite = new Sprite();
    #endregion

    #region override
    public override void OnCreateUISend(params object[] iObject) { }
    #endregion

    #region OnEscKeyCalled

    /// <summary>
    /// Plays the back sound, dismisses the view with its own destroy as the completion, then runs
    /// exit to restore shared state.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });
        exit();
    }

    #endregion

    #region OnDirectlyCloseThisUI

    /// <summary>
    /// Destroys the object at once instead of through the dismiss animation, then performs the same
    /// exit cleanup.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        Destroy(gameObject);
        exit();
    }

    #endregion

    #region OnUIMessage

    public override void OnUIMessage(params object[] iObject)
    {
        gameObject.SetActive(true);
        DesrtoyUIView_MySelf();
    }

    #endregion

    #region OnUpdateUI

    /// <summary>
    /// A purchase sets m_NPCStatesType to Greed_3; when the view is next refreshed with that state,
    /// the NPC reaction animation plays before the VIP level-up display.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        if (Singleton<IAPModule>.Ins.m_NPCStatesType == (int)eNPC_Story.Greed_3)
        {
            NpcStatesUpdate();
        }

        Singleton<VipModule>.Ins.ShowVipLevelUp();
    }

    #endregion

    #region Start

    /// <summary>
    /// Hides the home background and other global UI, then builds this screen. The network requests
    /// at the end drive the rest of the setup through callbacks.
    /// </summary>
    void Start()
    {
        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        }

        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);

        EditTeamUIView_Base.CloseRTCamera();

        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);
        Create3DModelCamera();

        #region Banner
        ActivityModule m_ActivityModule = Singleton<ActivityModule>.Ins;
        m_bannerRoot = GetGO("bannerRoot");
        // Each download calls setBanner when it finishes, so the banner is re-evaluated as each
        // sprite arrives; UpdateFirstBuyUI calls it again after the item list loads.
        GetBanner(0, "GifBanner_02.png", setBanner);
        GetBanner(1, "GifBanner_01.png", setBanner);
        #endregion

        #region fixed

        // The return button closes through OnEscKeyCalled, so it runs the same cleanup as the
        // Escape key.
        m_backHomeBtn = CreateReturnButton_AndAutoAddParent();

        m_backHomeBtn.AddComponent<ReturnBtnScript>();
        m_backHomeBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.IAPStore);
        m_backHomeBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        var m_homeBtn = CreateHomeButton_AndAutoAddParent();

        #endregion

        #region Set Text

        ExtendFunction.SetText(GetGO("content_Text1"), GetGameText(eGameText.UIPhrase.Iap.iap_again));
        ExtendFunction.SetText(GetGO("content_Text2"), GetGameText(eGameText.UIPhrase.Iap.become));
        // The NPC speech text stays hidden until PlayNpcHelloAnimator shows it with the first
        // line.
        m_npcTalkText = GetGO(GetGO("Talk_frame").transform, "Text");
        Utility.CloseBestFit(m_npcTalkText.GetComponent<Text>());
        m_npcTalkText.SetActive(false);
        #endregion

        #region VIP

        // The VIP-on branch is the only place m_topVipObj and the bar width are initialized.
        if (RPS_ProjectSettings.Get_VipState == true)
        {
            m_topObj = GetGO("VipOn");
            GetGO("VipOff").SetActive(false);

            ExtendFunction.SetText(GetGO(m_topObj.transform, "Hv_Text_B"), GetGameText(eGameText.UIPhrase.VipHonor.honorvip));
            ExtendFunction.SetText(GetGO(m_topObj.transform, "Hv_Text_S"), GetGameText(eGameText.UIPhrase.VipHonor.honorvip));

            m_topVipObj = GetGOs(m_topObj.transform, str_Viptop);

            m_topVipObj[(int)eUITop.goVipBtn].AddComponent<BtnClickEvent>().OnBtnClickCall = OnGoVipClick;
            ExtendFunction.SetText(GetGO(m_topVipObj[(int)eUITop.goVipBtn].transform, "Text"), GetGameText(eGameText.UIPhrase.Iap.hv_name));

            // 最終段位
            ExtendFunction.SetText(m_topVipObj[(int)eUITop.maxVipText], GetGameText(eGameText.UIPhrase.VipHonor.highest));

            // Read before any resize, so it holds the full width the layout gives the bar.
            m_progressBar_MaxPix = m_topVipObj[(int)eUITop.bar].GetComponent<RectTransform>().sizeDelta.x;//取得固定寬度

        }
        else
        {
            m_topObj = GetGO("VipOff");
            GetGO("VipOn").SetActive(false);
        }

        // Whichever header was chosen above is switched on; the other one was hidden in its
        // branch.
        m_topObj.SetActive(true);

        #endregion

        #region action

        int _platform = (int)RPS_ProjectSettings.ClientOS_Platform();

        // The subscription card sits under the chosen header and is shown or hidden below
        // according to the subscription setting.
        m_subscriptionUIObj = GetGO(m_topObj.transform, "Buy_Card");

        var m_subscribeOn = GetGO(m_topObj.transform, "PageBg_SubscribeOn");
        var m_subscribeOff = GetGO(m_topObj.transform, "PageBg_SubscribeOff");
        // Selects which page background holds the row list. With subscriptions on, the cash item
        // and subscription requests are chained so the subscription panels are built only after
        // the purchase rows exist.
        if (RPS_ProjectSettings.Get_SubscriptionState == true)
        {
            m_subscribeOn.SetActive(true);
            m_subscribeOff.SetActive(false);

            m_listMain = GetGO(m_subscribeOn.transform, "content");
            m_listSample = GetGO(m_subscribeOn.transform, "list_Copy");

            // 訂閱卡
            m_subscriptionUIObj.SetActive(true);

            m_subscriptionBanner = GetGO(m_subscriptionUIObj.transform, "IconRoot");

            ExtendFunction.SetText(GetGO(m_subscriptionUIObj.transform, "Title_Text"), GetGameText(eGameText.UIPhrase.Iap.subscription_zone));

            m_subscribeDetal = GetGO("subscribe");
            m_subscribeDetal.SetActive(false);
            var m_enterBtn = GetGO(m_subscriptionUIObj.transform, "Btn_enter");
            m_enterBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { m_subscribeDetal.SetActive(true); };

            var m_CloseBtn = GetGO(m_subscribeDetal.transform, "Close_Btn");
            m_CloseBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { m_subscribeDetal.SetActive(false); };

            m_subscriptionDetailMain = GetGO(m_subscribeDetal.transform, "contentCopy");
            m_subscriptionDetailSample = GetGO(m_subscribeDetal.transform, "ListCopy");

            // Order matters: VipContent, SetBuyBtn and UpdateFirstBuyUI read m_cashItemClassList,
            // which this request's callback expects to be filled; UIInitEnd runs only after the
            // second request completes.
            Singleton<IAPStoreNetWorkModule>.Ins.RequestCashItemListPacket(1, _platform, Singleton<IAPStoreNetWorkModule>.Ins.IAP_CashType(), RPS_ProjectSettings.PurchaseChannelType, () =>
            {
                VipContent();
                SetBuyBtn();
                UpdateFirstBuyUI();
                Singleton<IAPStoreNetWorkModule>.Ins.RequestSubscriptionListPacket(_platform, Singleton<IAPStoreNetWorkModule>.Ins.IAP_CashType(), RPS_ProjectSettings.PurchaseChannelType, () =>
                {
                    SetSubscriptionUI();
                    SetSubscriptionDetailUI();
                    UIInitEnd();
                });
            });

        }
        else
        {
            m_subscribeOn.SetActive(false);
            m_subscribeOff.SetActive(true);

            m_listMain = GetGO(m_subscribeOff.transform, "content");
            m_listSample = GetGO(m_subscribeOff.transform, "list_Copy");

            // 訂閱卡
            m_subscriptionUIObj.SetActive(false);

            // Without subscriptions only the cash item request is made, and UIInitEnd follows the
            // row setup directly.
            Singleton<IAPStoreNetWorkModule>.Ins.RequestCashItemListPacket(1, _platform, Singleton<IAPStoreNetWorkModule>.Ins.IAP_CashType(), RPS_ProjectSettings.PurchaseChannelType, () =>
            {
                VipContent();
                SetBuyBtn();
                UpdateFirstBuyUI();
                UIInitEnd();
            });

        }


        #endregion
    }

    #endregion

    /// <summary>
    /// Downloads a backend PNG as a sprite. Type 0 stores it as the first-purchase banner and any
    /// other type as the activity banner, then calls the callback.
    /// </summary>
    private void GetBanner(int type, string bannerName, Action setBannerCallBack)
    {
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(bannerName, (iSpri) =>
        {
            if (type == 0)
            {
                banner_first_sprite = iSpri;
            }
            else
            {
                banner_activity_sprite = iSpri;
            }
            setBannerCallBack.Invoke();
        });

    }
    /// <summary>
    /// Restores what Start changed outside this view. StopCoroutine with a name only stops
    /// coroutines started by that name, which is why PlayNpcTalk is started with a string.
    /// </summary>
    void exit()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);

        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
        }

        if (m_role3DCamera != null)
        {
            Destroy(m_role3DCamera);
        }

        StopCoroutine("PlayNpcTalk");

        // Empties the shared lists that the row builders and click handlers index, so they must be
        // loaded again before another store view uses them.
        Singleton<IAPModule>.Ins.m_cashItemClassList.Clear();
        Singleton<IAPModule>.Ins.m_subscriptionClassList.Clear();
    }

    #region Click Filter

    /// <summary>
    /// Returns true for the first click and false for every call during the next 0.5 seconds. For
    /// example, taps 0.2 s apart give true then false.
    /// </summary>
    public bool CanClickCheck()
    {
        if (canClick)
        {
            canClick = false;
            StartCoroutine(DelayClick());

            return true;
        }

        return false;
    }

    IEnumerator DelayClick()
    {
        yield return new WaitForSeconds(0.5f);
        canClick = true;
    }

    #endregion

    #region 3DCamera

    /// <summary>
    /// Creates the render-texture camera, then loads the NPC model into its hero_root. Both steps
    /// finish asynchronously before the greeting coroutine starts.
    /// </summary>
    void Create3DModelCamera()
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera(eCameraType_RT.RTCamera_Gift.ToString(), (iRTCameraGObj) =>
        {
            m_role3DCamera = iRTCameraGObj;
            m_role3DCameraRoot = GetGO(m_role3DCamera.transform, "hero_root");

            #region 表演者

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(Singleton<IAPModule>.Ins.GetTypeNpcModuleName(GreedNpcID), (i3DModelObj) =>
            {
                Utility.AddChild(i3DModelObj, m_role3DCameraRoot);

                StartCoroutine(PlayNpcHelloAnimator(i3DModelObj));
            }, false);

            #endregion
        });

    }

    /// <summary>
    /// Shows the dialog for the current state, waits half a second, then sets state Greed_1 and
    /// plays its animation. The handler added below moves the state to Greed_2 when that animation
    /// ends.
    /// </summary>
    IEnumerator PlayNpcHelloAnimator(GameObject i3DModelObj)
    {
        m_npcTalkText.SetActive(true);
        ExtendFunction.SetText(m_npcTalkText, Singleton<IAPModule>.Ins.GetTypeNpcAnimatorDialog(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType));

        yield return new WaitForSeconds(0.5f);

        #region Role3D
        m_Animator = i3DModelObj.GetComponent<Animator>();

        m_AnimatorController = new AnimatorController(m_Animator, Singleton<IAPModule>.Ins.GetTypeNpcAnimatorList(GreedNpcID).ToArray());

        Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_1;
        string _strAnimator = Singleton<IAPModule>.Ins.GetTypeNpcAnimatorName(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType);
        m_AnimatorController.PlayListOf(_strAnimator);
        // Compares with the Greed_1 animation name captured above, so other animations ending do
        // not change the state.
        m_AnimatorController.DoOverAction += (iName, iPlayListIdx) =>
        {
            if (iName == _strAnimator)
            {
                Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_2;
            }
        };

        // Started by name so that exit's StopCoroutine("PlayNpcTalk") can stop it.
        StartCoroutine("PlayNpcTalk");
        #endregion
    }

    /// <summary>
    /// After one second, rewrites the speech text every five seconds from the current
    /// m_NPCStatesType. A state change can take up to five seconds to show in the text.
    /// </summary>
    IEnumerator PlayNpcTalk()
    {
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            yield return new WaitForSeconds(5.0f);
            ExtendFunction.SetText(m_npcTalkText, Singleton<IAPModule>.Ins.GetTypeNpcAnimatorDialog(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType));
        }
    }

    /// <summary>
    /// Plays the animation and dialog for the current state, which is Greed_3 when called from
    /// OnUpdateUI. When the Greed_3 animation ends, the state returns to Greed_2 and that animation
    /// plays. It needs m_AnimatorController from PlayNpcHelloAnimator.
    /// </summary>
    void NpcStatesUpdate()
    {
        string _strAnimator = Singleton<IAPModule>.Ins.GetTypeNpcAnimatorName(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType);
        ExtendFunction.SetText(m_npcTalkText, Singleton<IAPModule>.Ins.GetTypeNpcAnimatorDialog(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType));
        m_AnimatorController.PlayListOf(_strAnimator);
        m_AnimatorController.DoOverAction += (iName, iPlayListIdx) =>
        {
            if (iName == Singleton<IAPModule>.Ins.GetTypeNpcAnimatorName(GreedNpcID, (int)eNPC_Story.Greed_3))
            {
                Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_2;
                _strAnimator = Singleton<IAPModule>.Ins.GetTypeNpcAnimatorName(GreedNpcID, Singleton<IAPModule>.Ins.m_NPCStatesType);
                m_AnimatorController.PlayListOf(_strAnimator);
            }
        };
    }
    #endregion

    #region OnBtnCtrl

    /// <summary>
    /// Opens the VIP screen on the UI stack behind a loading overlay. Once it is created, this
    /// store view is destroyed directly and the overlay is removed.
    /// </summary>
    void OnGoVipClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        Singleton<LoadingViewModule>.Ins.Loading(true, false);

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Vip_UIView>("Honor_Main", (vip) =>
        {
            Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<Type>() { typeof(IAPStore_UIView) });
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        });
    }

    #endregion


    #region VIP

    /// <summary>
    /// Does nothing when VIP is off. Otherwise it sets the top level from the VipData row count and
    /// clamps the player's level. For example, 16 rows give maxVipLv 15, and a reported VIP of 20
    /// becomes 15.
    /// </summary>
    void VipContent()
    {
        if (RPS_ProjectSettings.Get_VipState == true)
        {
            maxVipLv = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>().Count - 1;
            playerNowVip = Singleton<PlayerModule>.Ins.vip;

            //防止error
            if(playerNowVip < 0)
                playerNowVip = 0;
            if (playerNowVip > maxVipLv)
                playerNowVip = maxVipLv;

            SetTop();
        }
    }

    /// <summary>
    /// Rebuilds the VIP header. The current badge is always replaced. Below the top level it shows
    /// the next badge, the amount still needed and a partial bar; at the top level it shows the max
    /// text and a full bar.
    /// </summary>
    void SetTop()
    {
        int _nowMaxExp = Singleton<PlayerModule>.Ins.vipExp.amount;
        var _vipData = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>();

        #region Current
        // Removes the badge left by an earlier call; Destroy is deferred, so the old child remains
        // until the frame ends.
        if (m_topVipObj[(int)eUITop.playerVip].transform.childCount > 0)
        {
            Destroy(m_topVipObj[(int)eUITop.playerVip].transform.GetChild(0).gameObject);
        }

        string m_CreateName = string.Format("Gift_Hv{0}", playerNowVip);
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(m_CreateName, (iGO) =>
        {
            Utility.AddChild(iGO, m_topVipObj[(int)eUITop.playerVip]);
        }, false);
        #endregion

        if (playerNowVip < maxVipLv)
        {
            // Because this branch needs playerNowVip below maxVipLv, both sides of the condition
            // give playerNowVip + 1.
            int _nextVip = (playerNowVip + 1 >= maxVipLv) ? maxVipLv : playerNowVip + 1;
            // The threshold for the next level is taken from the row at the player's current
            // level.
            int _maxExp = _vipData[playerNowVip].vipExp;
            int _rate = GetOtherSettingValue(eOtherSettings.ChargeSwitchToPlayerEXPRate);//可換算的比例
            double _needExp = _maxExp - _nowMaxExp;
            // The remaining experience is divided by the exchange rate and rounded up. For
            // example, threshold 1000, current 245 and rate 10 give 755 / 10 = 75.5, shown as 76.
            int _showExp = Convert.ToInt32(Math.Ceiling(_needExp / _rate));

            #region Next
            if (m_topVipObj[(int)eUITop.nextVip].transform.childCount > 0)
            {
                Destroy(m_topVipObj[(int)eUITop.nextVip].transform.GetChild(0).gameObject);
            }

            string m_nextName = string.Format("Gift_Hv{0}", _nextVip);
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(m_nextName, (iGO) =>
            {
                Utility.AddChild(iGO, m_topVipObj[(int)eUITop.nextVip]);
            }, false);
            #endregion

            ExtendFunction.SetText(m_topVipObj[(int)eUITop.needVipExp], _showExp.ToString());
            // Scales the bar by current over threshold. For example, a full width of 400 with 250
            // of 1000 gives a width of 100.
            float m_persent = m_progressBar_MaxPix * _nowMaxExp / _maxExp;
            Vector2 m_progressSizeDelta = m_topVipObj[(int)eUITop.bar].GetComponent<RectTransform>().sizeDelta;
            Vector2 m_progressNowSizeDelta = new Vector2(m_persent, m_progressSizeDelta.y);
            m_topVipObj[(int)eUITop.bar].GetComponent<RectTransform>().sizeDelta = m_progressNowSizeDelta;

            ExtendFunction.SetText(m_topVipObj[(int)eUITop.barExpText], string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _nowMaxExp, _maxExp));
        }
        else
        {
            // At the top level the next-level group is hidden and the bar is drawn at full width.
            m_topVipObj[(int)eUITop.vipUIObj].SetActive(false);
            m_topVipObj[(int)eUITop.maxVipText].SetActive(true);
            float m_persent = m_progressBar_MaxPix * 1f;
            Vector2 m_progressSizeDelta = m_topVipObj[(int)eUITop.bar].GetComponent<RectTransform>().sizeDelta;
            Vector2 m_progressNowSizeDelta = new Vector2(m_persent, m_progressSizeDelta.y);
            m_topVipObj[(int)eUITop.bar].GetComponent<RectTransform>().sizeDelta = m_progressNowSizeDelta;

            // The denominator shown at the top level comes from the row just below maxVipLv.
            int _maxExp = _vipData[maxVipLv - 1].vipExp;
            ExtendFunction.SetText(m_topVipObj[(int)eUITop.barExpText], string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _nowMaxExp, _maxExp));
        }
    }

    #endregion

    #region SetBuyBtn

    /// <summary>
    /// Clones the sample row once for each cash item, in list order. Row i carries index i to
    /// OnBuyBtnClick, and UpdateFirstBuyUI later finds the row's item by the same position.
    /// </summary>
    void SetBuyBtn()
    {
        for (int i = 0; i < Singleton<IAPModule>.Ins.m_cashItemClassList.Count; ++i)
        {
            GameObject _listui = null;
            _listui = Instantiate(m_listSample);
            Utility.AddChild(_listui, m_listMain);
            _listui.SetActive(true);

            #region Set Pic
            // Each increment is matched by the decrement in the prefab callback, so the loading
            // counter returns to its earlier value when all icons have loaded.
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(str_iconAsset[i], (iCreatePrefabGObj) =>
            {
                Utility.AddChild(iCreatePrefabGObj, GetGO(_listui.transform, "ItemRoot"));
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            }, false);
            #endregion

            ExtendFunction.SetText(GetGO(_listui.transform, "Text"), string.Format(GetGameText(eGameText.UIPhrase.Iap.first_iap)));

            #region add BtnClickEvent

            // The row index is the custom value handed to OnBuyBtnClick, which uses it to index
            // m_cashItemClassList.
            _listui.transform.Find("Btn_Buy").gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, OnBuyBtnClick);

            #endregion

            #region SetMoney
            // Falls back to the USD label and the server price string; when the store SDK has
            // product data for the identifier, its local currency and price are used instead.
            string m_money_type = GetGameText(eGameText.UIPhrase.Global.money_type_usd);
            string m_money = Singleton<IAPModule>.Ins.m_cashItemClassList[i].price;
            if (Singleton<IAPModule>.Ins.HasProductData(Singleton<IAPModule>.Ins.m_cashItemClassList[i].identifier))
            {
                m_money_type = Singleton<IAPModule>.Ins.GetSDKMoneyType(Singleton<IAPModule>.Ins.m_cashItemClassList[i].identifier);
                m_money = Singleton<IAPModule>.Ins.GetSDKMoney(Singleton<IAPModule>.Ins.m_cashItemClassList[i].identifier);
            }

            GameObject _moneyObj = GetGO(_listui.transform, "RealMoney_Text");
            ExtendFunction.SetText(_moneyObj, string.Format(GetGameText(eGameText.UIPhrase.Global.money_format), m_money_type, m_money));
            #endregion
        }
    }

    /// <summary>
    /// Refreshes the banner and every row's first-purchase tag and diamond text. It assumes child i
    /// of m_listMain belongs to m_cashItemClassList[i], which SetBuyBtn's ordering provides.
    /// </summary>
    void UpdateFirstBuyUI()
    {
        setBanner();

        for (int i = 0; i < m_listMain.transform.childCount; ++i)
        {
            GameObject _listui = m_listMain.transform.GetChild(i).gameObject;

            // The tag and the first-buy line are shown only while IAPModule reports the
            // first-purchase offer for that index.
            GetGO(_listui.transform, "Tag").SetActive(Singleton<IAPModule>.Ins.OnFirstBuyStates(i));
            GetGO(_listui.transform, "FirstBuyText").SetActive(Singleton<IAPModule>.Ins.OnFirstBuyStates(i));
            ExtendFunction.SetText(GetGO(_listui.transform, "Text_Buy"), eGameText.UIPhrase.Global.buy);

            #region 首購訂閱卡
            int _amount = Singleton<IAPModule>.Ins.m_cashItemClassList[i].amount;
            int _extra_amount = Singleton<IAPModule>.Ins.m_cashItemClassList[i].extra_amount;
            string str = string.Format(GetGameText(eGameText.UIPhrase.Iap.diamond_count), _amount, _extra_amount);
            // The first-buy line shows the sum of base and extra diamonds. For example, 100 base
            // and 20 extra show 120.
            ExtendFunction.SetText(GetGO(_listui.transform, "FirstBuyText"), string.Format(GetGameText(eGameText.GuideSentence.subscription_first_iap_tip), (_amount + _extra_amount)));

            string _subscriptionTip = string.Empty;

            _subscriptionTip = string.Format(GetGameText(eGameText.GuideSentence.subscription_get_diamond), _extra_amount);

            // Each branch sets its own tip, so the value assigned just above is always replaced.
            if (RPS_ProjectSettings.Get_SubscriptionState == true)
            {
                _subscriptionTip = string.Format(GetGameText(eGameText.GuideSentence.subscription_get_diamond), _extra_amount);

                // Only the first owned subscription is used for the bonus text.
                if (Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Count > 0)
                {
                    var _subscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(Singleton<IAPModule>.Ins.m_haveSubscriptionIDList[0]);
                    // depositBonus is read in ten-thousandths. Adding 0.99 before truncating
                    // rounds up all but tiny fractions. For example, 25 extra at 1500 gives 3.75 +
                    // 0.99, which is 4; 20 extra gives exactly 3.
                    int _bonus = (int)(_extra_amount * (_subscribeData.depositBonus / 10000f) + 0.99f);
                    str = string.Format(GetGameText(eGameText.UIPhrase.Iap.diamond_count_subscription), _amount, _extra_amount, _bonus);
                    _subscriptionTip = string.Format(GetGameText(eGameText.GuideSentence.subscription_get_gif_diamond), _extra_amount, _subscribeData.subscribeTitle, _bonus);
                }
            }
            else
            {
                _subscriptionTip = string.Format(GetGameText(eGameText.UIPhrase.Iap.not_open_diamond), _extra_amount);
            }
            #endregion

            ExtendFunction.SetText(GetGO(_listui.transform, "DiamondText"), str);
            ExtendFunction.SetText(GetGO(_listui.transform, "TipText"), _subscriptionTip);
        }
    }

    #region [Banner]
    /// <summary>
    /// Chooses the banner's image and click action. With the first gift not yet received, it shows
    /// the first-purchase banner and opens that offer. Otherwise it shows the activity banner if
    /// either deposit activity is open, or dims the banner and removes its click component.
    /// </summary>
    private void setBanner()
    {
        // The click component may have been destroyed by an earlier call that dimmed the banner,
        // so it is added back when missing.
        if (m_bannerRoot.GetComponent<BtnClickEvent>() == null)
        {
            m_bannerRoot.AddComponent<BtnClickEvent>();
        }

        var _img = m_bannerRoot.GetComponent<Image>();
        // Resets the sprite and color so a dimmed color from an earlier call does not stay on a
        // banner that becomes active.
        _img.sprite = null;
        _img.color = Color.white;


        if (Singleton<IAPModule>.Ins.isReceiveFristGift == 0)
        {
            _img.sprite = banner_first_sprite;

            m_bannerRoot.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_FirstIAP_Banner>("Global_MainUI_FirstIAP_Banner", (dm) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                });
            };
        }
        else
        {
            ActivityModule m_ActivityModule = Singleton<ActivityModule>.Ins;
            if (m_ActivityModule.getActivityOpenOrClose((int)eActivityType.EveryDayDeposit) || m_ActivityModule.getActivityOpenOrClose((int)eActivityType.Deposit))
            {
                _img.sprite = banner_activity_sprite;
                m_bannerRoot.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(true, false);
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityMain_UIView>("Activity_Main", (iActivityMainView) =>
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    }, eActivityType.EveryDayDeposit);
                };
            }
            else
            {
                // Neither offer applies, so the banner is tinted dark and made unclickable.
                _img.color = new Color32(100, 80, 75, 255);
                Destroy(m_bannerRoot.GetComponent<BtnClickEvent>());
            }
        }
    }
    #endregion

    /// <summary>
    /// Handles a row's buy button after the click filter. The loading overlay stays up until the
    /// second callback of RequestPurchasePacket runs. price_nt must be an integer string for
    /// int.Parse.
    /// </summary>
    void OnBuyBtnClick(bool iBtnStatus, int iIndex)
    {
        if (CanClickCheck())
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

            CashItemClass _iData = Singleton<IAPModule>.Ins.m_cashItemClassList[iIndex];

            // The diamond count passed to the store is the base amount plus the extra amount of
            // the item.
            Singleton<IAPModule>.Ins.BuyProduct(_iData.identifier, int.Parse(_iData.price_nt), _iData.amount + _iData.extra_amount, (bool buyStatus, string confirmTransactions, string billingData) =>
            {
                // Setting Greed_3 makes the next OnUpdateUI play the NPC reaction; the header and
                // rows are refreshed both here and again after the server packet returns.
                Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_3;
                VipContent();
                UpdateFirstBuyUI();
                Singleton<IAPStoreNetWorkModule>.Ins.RequestPurchasePacket(_iData, confirmTransactions, billingData, () =>
                {
                    Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_3;
                    VipContent();
                    UpdateFirstBuyUI();
                    // After the server confirms, these other modules' deposit and month-card lists
                    // are emptied.
                    Singleton<DepositModule>.Ins.DepositDataList.Clear();
                    Singleton<MonthCardModule>.Ins.RestMonthInfoClassList();
                    Singleton<NewIAPModule>.Ins.NewIAPDepositDataList.Clear();
                }, () => { Singleton<LoadingViewModule>.Ins.Loading(false, false); });
            });
        }
    }
    #endregion

    #region SetSubscriptionUI

    /// <summary>
    /// Rebuilds the subscription summary card. It clears the banner icon and info list, clones one
    /// InfoText line, and fills it for the first owned subscription or with a sign-up tip when none
    /// is owned.
    /// </summary>
    void SetSubscriptionUI()
    {
        var _subscriptionInfo = GetGO(m_subscriptionUIObj.transform, "Info");
        GameObject _subscriptionList = GetGO(_subscriptionInfo.transform, "content");
        var _subscriptionText = GetGO(_subscriptionInfo.transform, "InfoText");

        var _btn = GetGO(m_subscriptionUIObj.transform, "Btn_enter");

        #region 清除舊有的
        // Destroy takes effect at the end of the frame, so childCount does not drop during these
        // loops and every child is visited.
        for (int i = 0; i < m_subscriptionBanner.transform.childCount; ++i)
        {
            GameObject _obj = m_subscriptionBanner.transform.GetChild(i).gameObject;
            Destroy(_obj);
        }

        for (int i = 0; i < _subscriptionList.transform.childCount; ++i)
        {
            GameObject _obj = _subscriptionList.transform.GetChild(i).gameObject;
            Destroy(_obj);
        }
        #endregion
        var _subscriptionInfoUI = Instantiate(_subscriptionText);
        Utility.AddChild(_subscriptionInfoUI, _subscriptionList);
        _subscriptionInfoUI.SetActive(true);

        string _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_add);
        if (Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Count > 0)
        {
            var _haveID = Singleton<IAPModule>.Ins.m_haveSubscriptionIDList[0];
            var _subscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(_haveID);

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_subscribeData.pic, (iCreatePrefabGObj) =>
            {
                Utility.AddChild(iCreatePrefabGObj, m_subscriptionBanner);
            }, false);

            string _now = string.Format(GetGameText(eGameText.GuideSentence.subscription_now), _subscribeData.subscribeTitle, _subscribeData.depiction);
            string _next = string.Format(GetGameText(eGameText.GuideSentence.subscription_up), _subscribeData.nextSubscribeRight);

            string _showText = string.Format(GetGameText(eGameText.UIPhrase.Global.line_feed), _now, _next);

            string _nextText = Utility.GetTextByNewLineSymbol(_showText);

            // When the owned level equals the number of SubscribeData rows, only the current-tier
            // line is shown. For example, with three rows, owning level 3 drops the upgrade line.
            if (_subscribeData.subscribeLV == Singleton<SettingsModule>.Ins.GetSettingsData<SubscribeData>().ToList().Count)
            {
                _nextText = Utility.GetTextByNewLineSymbol(_now);
            }

            ExtendFunction.SetText(_subscriptionInfoUI, _nextText);

            _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_detail);
        }
        else
        {
            string _tipSentence = GetGameText(eGameText.GuideSentence.subscription_add_tip);
            ExtendFunction.SetText(_subscriptionInfoUI, _tipSentence);
        }

        // The button reads as a detail link once a subscription is owned, and as a sign-up link
        // otherwise.
        ExtendFunction.SetText(GetGO(_btn.transform, "Text"), _btnText);
    }

    #endregion

    #region SetSubscriptionDetailUI

    /// <summary>
    /// Clones one detail row for each entry of m_subscriptionClassList, in list order. It sets the
    /// icon, description, title, price and button state; row index i is what
    /// OnBuySubscriptionBtnClick receives.
    /// </summary>
    void SetSubscriptionDetailUI()
    {
        for (int i = 0; i < Singleton<IAPModule>.Ins.m_subscriptionClassList.Count; ++i)
        {
            GameObject _listui = null;
            _listui = Instantiate(m_subscriptionDetailSample);
            Utility.AddChild(_listui, m_subscriptionDetailMain);
            _listui.SetActive(true);

            SubscriptionClass _sreverData = Singleton<IAPModule>.Ins.m_subscriptionClassList[i];

            var _subscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(_sreverData.subscriptionID);

            #region pic
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_subscribeData.pic, (iCreatePrefabGObj) =>
            {
                Utility.AddChild(iCreatePrefabGObj, GetGO(_listui.transform, "IconRoot"));
                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
            }, false);
            #endregion

            #region text
            string _showText = Utility.GetTextByNewLineSymbol(_subscribeData.depiction);

            GameObject _textObj = GetGO(_listui.transform, "InfoText");

            GameObject _text = Instantiate(_textObj);
            Utility.AddChild(_text, GetGO(_listui.transform, "content"));

            ExtendFunction.SetText(_text, _showText);
            _text.SetActive(true);
            #endregion

            ExtendFunction.SetText(GetGO(_listui.transform, "Title_Text"), _subscribeData.subscribeTitle);

            #region btn
            var _btnUP = GetGO(_listui.transform, "UP");
            var _btnOFF = GetGO(_listui.transform, "btn_off");
            ExtendFunction.SetText(GetGO(_btnOFF.transform, "Text1"), GetGameText(eGameText.UIPhrase.Iap.have_subscription));
            // The buy button shows only for entries the server marks CanBuy; other entries show
            // the owned label.
            _btnUP.SetActive((_sreverData.state == (int)eSubscribeType.CanBuy) ? true : false);
            _btnOFF.SetActive((_sreverData.state == (int)eSubscribeType.CanBuy) ? false : true);

            GameObject _tipText = GetGO(_listui.transform, "TipText");
            _tipText.SetActive(false);

            GetGO(_btnUP.transform, "Btn_up").AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, OnBuySubscriptionBtnClick);
            #endregion


            #region 售價 & btnText

            string m_money_type = GetGameText(eGameText.UIPhrase.Global.money_type_usd);
            string m_money = _sreverData.price;
            if (Singleton<IAPModule>.Ins.HasProductData(_sreverData.identifier))
            {
                m_money_type = Singleton<IAPModule>.Ins.GetSDKMoneyType(_sreverData.identifier);
                m_money = Singleton<IAPModule>.Ins.GetSDKMoney(_sreverData.identifier);
            }

            // Unlike the cash rows, the currency label and amount are joined without the
            // money_format text.
            string _text1 = string.Format("{0}{1}", m_money_type, m_money);
            ExtendFunction.SetText(GetGO(_btnUP.transform, "MoneyText"), _text1);


            string _showTip = string.Empty;
            string _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_add);
            if (Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Count > 0)
            {
                var _haveID = Singleton<IAPModule>.Ins.m_haveSubscriptionIDList[0];
                var _haveSubscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(_haveID);

                #region 是已擁有的提示顯示
                // The owned tier's row shows the owned-tier tip.
                if (_sreverData.subscriptionID == _haveSubscribeData.subscribeID)
                {
                    _showTip = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription), _haveSubscribeData.subscribeTitle);
                    _tipText.SetActive(true);
                }
                #endregion

                #region 不是已擁有 已違反新增條件
                // Every tier at or below the owned level, including the owned one, loses both
                // buttons. Only higher tiers stay buyable.
                if (_subscribeData.subscribeLV <= _haveSubscribeData.subscribeLV)
                {
                    _btnUP.SetActive(false);
                    _btnOFF.SetActive(false);
                    _showTip = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription), _haveSubscribeData.subscribeTitle);
                    _tipText.SetActive(true);
                }

                #endregion
                _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_detail);
            }
            ExtendFunction.SetText(_tipText, _showTip);
            ExtendFunction.SetText(GetGO(_btnUP.transform, "BtnText"), _btnText);
            #endregion
        }
    }

    /// <summary>
    /// Refreshes the summary card and the existing detail rows in place, without adding rows or
    /// rebinding icons and clicks. Child i must match m_subscriptionClassList[i] as
    /// SetSubscriptionDetailUI created it.
    /// </summary>
    void UpdateSubscriptionBuyUI()
    {
        SetSubscriptionUI();

        for (int i = 0; i < m_subscriptionDetailMain.transform.childCount; ++i)
        {
            GameObject _listui = m_subscriptionDetailMain.transform.GetChild(i).gameObject;

            SubscriptionClass _sreverData = Singleton<IAPModule>.Ins.m_subscriptionClassList[i];

            var _subscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(_sreverData.subscriptionID);

            #region btn
            var _btnUP = GetGO(_listui.transform, "UP");
            var _btnOFF = GetGO(_listui.transform, "btn_off");
            _btnUP.SetActive((_sreverData.state == (int)eSubscribeType.CanBuy) ? true : false);
            _btnOFF.SetActive((_sreverData.state == (int)eSubscribeType.CanBuy) ? false : true);

            GameObject _tipText = GetGO(_listui.transform, "TipText");
            _tipText.SetActive(false);
            #endregion


            #region 售價 & btnText

            string _showTip = string.Empty;
            string _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_add);
            if (Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.Count > 0)
            {
                var _haveID = Singleton<IAPModule>.Ins.m_haveSubscriptionIDList[0];
                var _haveSubscribeData = Singleton<IAPModule>.Ins.GetSubscribeSettingsDataBySubscribeID(_haveID);

                #region 是已擁有的提示顯示
                if (_sreverData.subscriptionID == _haveSubscribeData.subscribeID)
                {
                    _showTip = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription), _haveSubscribeData.subscribeTitle);
                    _tipText.SetActive(true);
                }
                #endregion

                #region 不是已擁有 已違反新增條件
                if (_subscribeData.subscribeLV <= _haveSubscribeData.subscribeLV)
                {
                    _btnUP.SetActive(false);
                    _btnOFF.SetActive(false);
                    _showTip = string.Format(GetGameText(eGameText.UIPhrase.Iap.tip_lv_subscription), _haveSubscribeData.subscribeTitle);
                    _tipText.SetActive(true);
                }

                #endregion
                _btnText = GetGameText(eGameText.UIPhrase.Iap.subscription_detail);
            }
            ExtendFunction.SetText(_tipText, _showTip);
            ExtendFunction.SetText(GetGO(_btnUP.transform, "BtnText"), _btnText);
            #endregion
        }
    }

    #region OnBtnCtrl

    /// <summary>
    /// Opens the contract page first; the purchase runs only from the action the page calls on
    /// confirmation. The loading overlay is cleared once the page is created, and raised again only
    /// when a purchase starts.
    /// </summary>
    void OnBuySubscriptionBtnClick(bool iBtnStatus, int iIndex)
    {
        if (CanClickCheck())
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);

            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Login_Contract_Page_UIView>("Login_Contract_Page", (iGO) =>
            {
                iGO.OnBuySubscriptionAction(() =>
                {
                    // The account type comes from the last login packet the client sent.
                    eAccountType accountType = (eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType;
                    // Guest accounts get a prompt to bind instead of a purchase. Confirming both
                    // dialogs sets the relogin kind and restarts the game.
                    if (accountType == eAccountType.CustomSelect)
                    {
                        //遊客
                        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog_full(false,
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_subscription_not_bind),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.Cancel_text),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Iap.go_bind),
                         () =>
                         {
                             Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(
                             Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                             Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.login_bind_facebook),
                               () =>
                               {
                                   GameProgressModule.Last_ReLoginKind = eAccountType.CustomSelect;
                                   Singleton<GameProgressModule>.Ins.ReStartGame();
                               }, () =>
                               {
                               });
                         }, () =>
                         {
                         });
                    }
                    else
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

                        SubscriptionClass _iData = Singleton<IAPModule>.Ins.m_subscriptionClassList[iIndex];

                        // The diamond count passed to the store is 0 for a subscription; after the
                        // server packet succeeds, the rows, the subscription panels and the VIP
                        // header are refreshed.
                        Singleton<IAPModule>.Ins.BuyProduct(_iData.identifier, int.Parse(_iData.price_nt), 0, (bool buyStatus, string confirmTransactions, string billingData) =>
                        {
                            Singleton<IAPStoreNetWorkModule>.Ins.RequestSubscriptionPacket(_iData, confirmTransactions, billingData, () =>
                            {
                                Singleton<IAPModule>.Ins.m_NPCStatesType = (int)eNPC_Story.Greed_3;
                                UpdateFirstBuyUI();
                                UpdateSubscriptionBuyUI();
                                VipContent();
                                Singleton<DepositModule>.Ins.DepositDataList.Clear();
                                Singleton<MonthCardModule>.Ins.RestMonthInfoClassList();
                            }, () => { Singleton<LoadingViewModule>.Ins.Loading(false, false); });
                        });
                    }
                });
                // Runs right after the confirmation action is registered, before the user acts on
                // the contract page.
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            }, eShowContractType.Subscription);

        }
    }

    #endregion
    #endregion

}
