/*
 * Builds the VIP growth activity page: a list of mission rows, a claim-all or buy button, and an
 * NPC model rendered through a render-texture camera that greets the player and then cycles
 * through lines. CreatUI runs the setup once, in order: button, texts, NPC, an automatic purchase
 * banner when not yet bought, the rows, and finally UpdateUI. UpdateUI refreshes every row plus
 * the button and the activity red dot from GrownUpModule state. OnDestroy removes the camera,
 * stops the NPC coroutines and flags the module for an update.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UISpace;
using UnityEngine;
using UnityEngine.UI;

public class VIPGrownUp_UIView : SubUIBase, IActivitySubUI
{
    /// <summary>
    /// This is the Frame_dailymission child, used as the template for each mission row and hidden
    /// once the rows are cloned.
    /// </summary>
    private GameObject itemPrefab;
    private GameObject rtCamera;
    private GameObject rt3DRoot;
    
    private GameObject npcTalkText;
    private Animator npcAnimator;
    private AnimatorController npcAnimController;
    
    private List<GrownUp_Item> itemList;
    private GameObject allReceiveBtn;
    
    enum VIPGrouwnUp_UI
    {
        Frame_dailymission,
        content,
        Model_Plane,
        Talk_frame,
        Btn_Allreceive,
        MAX,
    }

 
    /// <summary>
    /// CreateItemList must run before UpdateUI, because UpdateItemList walks itemList, which only
    /// CreateItemList builds.
    /// </summary>
    public void CreatUI(GameObject iActivityParents)
    {
        itemPrefab = GetGO(VIPGrouwnUp_UI.Frame_dailymission.ToString());
        if (itemPrefab != null && itemPrefab.GetComponent<GrownUp_Item>() == null)
        {
            itemPrefab.AddComponent<GrownUp_Item>();
        }

        allReceiveBtn = GetGO(VIPGrouwnUp_UI.Btn_Allreceive.ToString());
        GrownUpModule grownUpMod = GrownUpModule.Ins;
        if (allReceiveBtn != null)
        {
            BtnClickEvent btnEvent = allReceiveBtn.GetComponent<BtnClickEvent>();
            if (btnEvent == null)
            {
                btnEvent = allReceiveBtn.AddComponent<BtnClickEvent>(); 
            }
            btnEvent.OnBtnClickCall = OnAllReceiveClick;
            var txtGO = GetGO(allReceiveBtn.transform, "Text");
            // This is a provisional label; UpdateButton, reached through UpdateUI at the end of
            // this method, sets the final text for the purchase state.
            txtGO.SetText(
                grownUpMod.IsAlreadyBuy == true ?
                eGameText.UIPhrase.VIPGrownthUp.buy_now : eGameText.UIPhrase.VIPGrownthUp.one_click_receive);
        }
         
        var timeGO = GetGO("Time");
        var timeTxtGO = GetGO(timeGO.transform, "Text");
        timeTxtGO.SetText(eGameText.UIPhrase.VIPGrownthUp.clear_all_mission);

        npcTalkText = GetGO(GetGO(VIPGrouwnUp_UI.Talk_frame.ToString()).transform, "Text");
        npcTalkText.SetText(string.Empty);
        
        CreateCharacterAndTalk();

        
        // When the pack has not been bought, the purchase banner opens automatically with an empty
        // callback.
        if (!grownUpMod.IsAlreadyBuy)
        {
            grownUpMod.OpenGrownUpBanner(open =>
            {
            });
        }
       
        
        CreateItemList();
        UpdateUI();
    }

    
    public void ReSetUI()
    {
    }

    public void UpdateUI()
    { 
        UpdateItemList();
        UpdateButton();
    }

    void OnDestroy()
    {
        // Stopping all coroutines ends the endless PlayNpcTalk loop, and IsNeedUpdate is only set
        // through Ins when the GrownUpModule singleton already exists.
        if (rtCamera != null)
        {
            DestroyImmediate(rtCamera);
        }
        
        StopAllCoroutines();
        if (GrownUpModule.isSingletonExist())
        {
            GrownUpModule.Ins.IsNeedUpdate = true;
        }
    }
    

    void OnAllReceiveClick()
    {
        SoundModule.Ins.PlaySE("05_ClickToUse2");
        if (!GrownUpModule.Ins.IsAlreadyBuy)
        {
            GrownUpModule.Ins.OpenGrownUpBanner(null);
        }
        else
        {
            GrownUpModule.Ins.GetRewardAll(errorCode =>
            {
            }); 
        }
        
    }

    void CreateCharacterAndTalk()
    {
        // The camera's target texture is assigned to the Model_Plane RawImage, so the NPC model
        // under the camera shows in the UI; the model comes from a random type-1 dialog row for
        // the same NPC id.
        UIPrefabCreatorModule.Ins.CreateRTCamera("RTCamera_VIP", iRTCameraGObj =>
        {
            rtCamera = iRTCameraGObj;
            rt3DRoot = GetGO(rtCamera.transform, "root");
            GetGO(VIPGrouwnUp_UI.Model_Plane.ToString()).GetComponent<RawImage>().texture = GetGO(rtCamera.transform, "RTCamera").GetComponent<Camera>().targetTexture;

            UIPrefabCreatorModule.Ins.CreateSimplePrefab(GetTypeNpcAnimatorName(397000010,1).systemNPCModel, i3DModelObj =>
                {
                    i3DModelObj.AddChild(rt3DRoot);
                    StartCoroutine(PlayNpcHelloAnimator(i3DModelObj));
                }, false);
            
        });
    }

    private IEnumerator PlayNpcHelloAnimator(GameObject i3DModelObj)
    {
        npcTalkText.SetActive(true);
        npcAnimator = i3DModelObj.GetComponent<Animator>();
        // Dialog type 1 is written into IAPModule's shared m_NPCStatesType and read back, so the
        // greeting always uses a type-1 row.
        IAPModule.Ins.m_NPCStatesType = 1;
        var npcData = GetTypeNpcAnimatorName(397000010, IAPModule.Ins.m_NPCStatesType);
        
    
        npcAnimator.Play(npcData.npcAction);
        npcTalkText.SetText(npcData.dialogText);

        // The loop is started by name as its own coroutine, so this one finishes right away.
        StartCoroutine(nameof(PlayNpcTalk));
        yield break;
    }

    private IEnumerator PlayNpcTalk()
    {
        // The first line change comes 6 seconds after the greeting (1 s plus 5 s), then every 5 s,
        // each time with a random type-2 line and its animation, until the coroutines are stopped.
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return new WaitForSeconds(5f);
            var npcData = GetTypeNpcAnimatorName(397000010, 2);
            npcTalkText.SetText(npcData.dialogText);
            npcAnimator.Play(npcData.npcAction);
        }
    }
    

    public NPCDialogData GetTypeNpcAnimatorName(int iSystemNPCDialogId, int useType)
    {
        List<NPCDialogData> tempList = Singleton<SettingsModule>.Ins.GetSettingsData<NPCDialogData>().Where(x =>
            x.systemNPCDialogId == iSystemNPCDialogId && x.dialogType == useType).ToList();
        // The int overload of Random.Range excludes the upper bound, so with 3 matching rows the
        // index is 0, 1 or 2, chosen uniformly.
        return tempList[UnityEngine.Random.Range(0, tempList.Count)];
    }

 
    void CreateItemList()
    {
        var dataList = GrownUpModule.Ins.grownUpDataList;
        // Rows are numbered from 1 in grownUpDataList order, so three entries get 1, 2 and 3.
        int index = 1;
        itemList = new List<GrownUp_Item>();
        foreach (var vipData in dataList)
        {
            GameObject goItem = Instantiate(itemPrefab, GetGO(VIPGrouwnUp_UI.content.ToString()).transform);
            GrownUp_Item item = goItem.GetComponent<GrownUp_Item>();
            if (item == null)
            {
                item = goItem.AddComponent<GrownUp_Item>();
            }
            goItem.SetActive(true);
            item.setContent(vipData.growthID, index++);
            itemList.Add(item);
        }
        // The template is hidden only after cloning, and each clone is activated explicitly, so
        // the clones show regardless of the template's state.
        itemPrefab.SetActive(false);
    }

    void UpdateItemList()
    {
        itemList.ForEach(x => x.UpdateState());
    }
    
    /// <summary>
    /// When bought with something to claim, the label reads one-click receive and the red dot is
    /// on; when bought with nothing left, the button is hidden and the dot is off; when not bought,
    /// the label reads buy now and the dot is off.
    /// </summary>
    void UpdateButton()
    {
        allReceiveBtn.SetActive(true);
        var allReceiveTxt = GetGO(allReceiveBtn.transform, "Text");
        if (GrownUpModule.Ins.IsAlreadyBuy)
        {
            if (GrownUpModule.Ins.CanReceiveAll())
            {
                allReceiveTxt.SetText(eGameText.UIPhrase.VIPGrownthUp.one_click_receive); 
                ActivityModule.Ins.SetActivityRedDot( eActivityType.GrownUp, eRedDotState.On);
            }
            else
            { 
                allReceiveBtn.SetActive(false);
                ActivityModule.Ins.SetActivityRedDot( eActivityType.GrownUp, eRedDotState.Off);
            }
                
        }
        else
        {
            allReceiveTxt.SetText(eGameText.UIPhrase.VIPGrownthUp.buy_now);
            ActivityModule.Ins.SetActivityRedDot( eActivityType.GrownUp, eRedDotState.Off);
        }
    } 
}
