/*
 * Drives a clickable activity banner. SetupActivityData picks the first activity area whose client
 * data has switchBanner "2" and whose IsActivityTime is true, then fills the sprite and the two
 * texts. It hides the whole object when the activity system is closed, the list is empty or
 * nothing matches. Awake caches the Image and Text components and Start wires the click. A click
 * stores the chosen area on StageModule and opens the activity view, so activityData is the state
 * shared between setup and click.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AdventureSystem_Banner : SubUIBase
{
    StageModule.ActivityAreaMember activityData;

    Image banner;
    Text titleText;
    Text timeText;

    public AdventureSystem_Banner() { }

    private void Awake()
    {
        GameObject go = GetGO("banner1");
        if (go != null)
        {
            banner = go.GetComponent<Image>();
        }

        go = GetGO("Text_Title");
        if (go != null)
        {
            titleText = go.GetComponent<Text>();
        }

        go = GetGO("Text_Time");
        if (go != null)
        {
            timeText = go.GetComponent<Text>();
        }
    }

    private void Start()
    {
        BtnClickEvent btnClickEvent = gameObject.GetComponent<BtnClickEvent>();
        if (btnClickEvent == null)
        {
            btnClickEvent = gameObject.AddComponent<BtnClickEvent>();
        }
        // Reuses a BtnClickEvent already on the object instead of adding a second one, then points
        // its callback at OnBannerClick.
        btnClickEvent.OnBtnClickCall = OnBannerClick;
        btnClickEvent.GetComponent<BtnClickEvent>().InputID = "10_16";
    }

    void OnBannerClick()
    {
        // While teaching is active, StageModule gets null instead of this banner's area, even when
        // activityData is set.
        if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
        {
            Singleton<StageModule>.Ins.NowActiviyArea = null;
        }
        else
        {
            Singleton<StageModule>.Ins.NowActiviyArea = activityData;
        }
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.ActivitySection, true))
        {
            // Loading is turned on here and turned off only in the view's creation callback.
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<ActivityArea_UIVIew_New>(
            "Level_Activity_OB_New", (area) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
    }

    private void Update()
    {

    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void SetupActivityData()
    {
        Dictionary<int, StageModule.ActivityAreaMember> lotList = Singleton<StageModule>.Ins.ActivityAreaList;
        if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.ActivitySection, false))
        {
            if (lotList != null &&
            lotList.Count > 0)
            {
                // On a Dictionary, FirstOrDefault returns a default KeyValuePair when no entry
                // matches, so .Value is null and the else branch hides the object.
                activityData = lotList.FirstOrDefault(x => x.Value.ClientAreaData.switchBanner == "2" &&
                                            x.Value.IsActivityTime() == true).Value;
                if (activityData != null)
                {
                    UpdateBanner();
                    UpdateText();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                //没有数据 隐藏
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void UpdateBanner()
    {
        // The sprite is applied in the download callback, so the banner Image is checked there; it
        // is null when Awake found no banner1 child.
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(activityData.ServerAreaData.banner, (bannerSprite) =>
        {
            //如果顯示沒開啟就開啟
            if (banner != null)
            {
                if (banner.gameObject.activeInHierarchy == false)
                    banner.gameObject.SetActive(true);

                // Runs only when banner is present, under the same null check as the activation
                // above.
                banner.sprite = bannerSprite;
            }
        });

    }

    void UpdateText()
    {
        titleText.text = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Stage.activity_running_title);
        // Start and end times are each formatted by TimeModule and joined with "~".
        timeText.text =  Singleton<TimeModule>.Ins.GetTimeString_General(activityData.ServerAreaData.startTime) + "~" + Singleton<TimeModule>.Ins.GetTimeString_General(activityData.ServerAreaData.endTime);

    }
}
