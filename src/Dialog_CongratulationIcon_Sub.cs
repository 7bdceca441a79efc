/*
 * Shows a reward popup's icons. SetIcon starts a coroutine that takes out one extra-reward item
 * and shows it as a text line. It then requests an icon for each remaining item, equip and role,
 * waits until every requested icon has reported back, reveals the icons one by one and calls the
 * caller's callback. Each request adds one to a target count at once, and its load callback adds
 * one to a loaded count, so the wait ends only when the two match. The static IsShowCriticalUI
 * flag is read and cleared by each build, so it must be set just before the SetIcon call it should
 * affect.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dialog_CongratulationIcon_Sub : SubUIBase
{
  /// <summary>
  /// Set by callers before SetIcon. The next CreateIcon reads it and sets it back to false, so it
  /// can show the UP marker for one popup only.
  /// </summary>
  public static bool IsShowCriticalUI = false;
  /// <summary>
  /// Item id treated as the extra reward; only its first occurrence in itemList is pulled out of
  /// the icon list.
  /// </summary>
  public static int SpecialItem_id = 200000021; //額外獎勵的
  
  void Awake()
  {
  }

  void Start()
  {
  }

  /// <summary>
  /// iItemUpStautsList holds one flag per reward, in item, equip, role order. It may be null or
  /// shorter than the rewards, and a missing flag counts as false.
  /// </summary>
  public void SetIcon(com.teldatia.game.protobuf.GetObjClass iGetObjClass, Action iCallback, List<bool> iItemUpStautsList = null)
  {
    StartCoroutine(this.CreateIcon(iGetObjClass, iCallback, iItemUpStautsList));
  }

  IEnumerator CreateIcon(com.teldatia.game.protobuf.GetObjClass iGetObjClass, Action iCallback, List<bool> iItemUpStautsList = null)
  {
    //處理額外獎勵資料
    com.teldatia.game.protobuf.ItemClass _special_item = null;
    // The first extra-reward entry is removed from the list, so it never gets a normal icon. It is
    // shown only as a message line. Its flag is also removed from a copy of iItemUpStautsList, so
    // the later item indexes stay aligned.
    for (int i = 0; i < iGetObjClass.itemList.Count; i++)
    {
    if (iGetObjClass.itemList[i].itemID == SpecialItem_id)
      {
        // RemoveAt changes the caller's own itemList, so the extra item is no longer in
        // iGetObjClass after this call.
        _special_item = iGetObjClass.itemList[i]; iGetObjClass.itemList.RemoveAt(i);
        if ((iItemUpStautsList != null) && (i < iItemUpStautsList.Count))
        {
          // The copy leaves the caller's list unchanged while dropping the flag at the same index
          // as the removed item.
          iItemUpStautsList = new List<bool>(iItemUpStautsList); iItemUpStautsList.RemoveAt(i);
        }
        break;
      }
    }
    //顯示額外獎勵
    if (_special_item != null)
    {
      // The display name comes from settings by id; the message reads the localized label, a
      // full-width colon, the name and then the amount, e.g. "x5".
      ItemData _item_data = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, SpecialItem_id);
      GetGO("message_content_Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Stage.extra_reward) + "：" + _item_data.name + " x" + _special_item.itemAmount;
      GetGO("message_content_Text").SetActive(true);
    }
    

    // The flag is captured in a local before being cleared, because the icon callbacks below run
    // later and must still see the value this build started with.
    bool m_isShowCriticalUI = Dialog_CongratulationIcon_Sub.IsShowCriticalUI;
    Dialog_CongratulationIcon_Sub.IsShowCriticalUI = false; // 每次 建立後要 記得 歸假

    int _loaded_icon_count = 0; int _all_requestToLoad_icon_count = 0;
    for (int i = 0; i < iGetObjClass.itemList.Count; i++)
    {
      ++_all_requestToLoad_icon_count;
      com.teldatia.game.protobuf.ItemClass _item_data = iGetObjClass.itemList[i];
      Item l_Item = new Item(_item_data.itemID, _item_data.itemAmount);

      // After the extra item's removal, these indexes still line up with the flags.
      if ((iItemUpStautsList != null) && (i < iItemUpStautsList.Count))
      {
        l_Item.IsChosen = iItemUpStautsList[i];
      }

      Singleton<GlobalIconModule>.Ins.GetItemIcon(l_Item, (Item iItem, ItemIcon iItemIcon) =>
        {
          iItemIcon.SetNum(iItem.amount);
          
          // Each loaded icon is placed under the Animation child of a fresh copy of the template,
          // and the copy goes under content. The copy stays hidden until the reveal loop.
          GameObject l_rewardCopy = GameObject.Instantiate(GetGO("Reward_Icon_copy"));
          iItemIcon.gameObject.AddChild(l_rewardCopy.transform.Find("Animation").gameObject, false);
          l_rewardCopy.AddChild(GetGO("content"), false);
          l_rewardCopy.SetActive(false);
          // The UP marker needs both the item's own flag and the flag captured at the start.
          if (iItem.IsChosen && m_isShowCriticalUI)
          {
            GetGO(iItemIcon.transform, "UP").SetActive(true);
          }

          _loaded_icon_count++;
        });
    }

    for (int i = 0; i < iGetObjClass.equipList.Count; i++)
    {
      ++_all_requestToLoad_icon_count;
      Singleton<GlobalIconModule>.Ins.GetEquipIcon(iGetObjClass.equipList[i], (Equip iEquip , EquipIcon iEquipIcon) => {

        GameObject l_rewardCopy = GameObject.Instantiate(GetGO("Reward_Icon_copy"));
        iEquipIcon.gameObject.AddChild(l_rewardCopy.transform.Find("Animation").gameObject, false);
        l_rewardCopy.AddChild(GetGO("content"), false);
        l_rewardCopy.SetActive(false);
        _loaded_icon_count++;
      });
    }

    // _roleStartIdx is the count of items plus equips, so role flags start after them. With 3
    // items and 2 equips, role 0 reads flag index 5.
    int _roleStartIdx = _all_requestToLoad_icon_count;
    for (int i = 0; i < iGetObjClass.roleList.Count; i++)
    {
      ++_all_requestToLoad_icon_count;
      GameObject l_rewardCopy = GameObject.Instantiate(GetGO("Reward_Icon_copy"));
      l_rewardCopy.SetActive(true);
      GameObject l_rewardAnime = l_rewardCopy.transform.Find("Item_Anima").gameObject; l_rewardAnime.SetActive(true);
      RoleMain _role = new RoleMain(iGetObjClass.roleList[i]);
      
      CreatRoleIcon(_role, l_rewardCopy, () =>
      {
        _loaded_icon_count++;

      });

      // A true flag switches the role's animation and adds a second request, the role's promote
      // item icon, which the wait also counts.
      if ((iItemUpStautsList != null) && ((_roleStartIdx + i) < iItemUpStautsList.Count)
        && (iItemUpStautsList[(_roleStartIdx + i)] == true))
      {
        Animator l_anime = l_rewardAnime.GetComponent<Animator>();
        l_anime.SetBool("IsSwitch", true);
        ++_all_requestToLoad_icon_count;
        CreateRolePromoteItemIcon(_role, l_rewardCopy, () =>
          {
            _loaded_icon_count++;
          });
      }
      
    }

    // Gems and costumes get no icons here; they are only logged.
    if (iGetObjClass.gemList.Count > 0)
    {
      Debug.LogError("恭喜獲得視窗，不支援 寶珠的顯示");
    }

	if(iGetObjClass.costumeList.Count > 0)
	{
		Debug.LogError("恭喜獲得視窗，不支援 時裝的顯示");
	}


    // Polls once per frame. If some load callback never runs, this loop keeps waiting and
    // iCallback is not called.
    while (_loaded_icon_count < _all_requestToLoad_icon_count)
    {
      yield return null;
    }

    yield return new WaitForSeconds(0.1f); // 當下 加入的節點 頓一下 頓完後 讓上一個 顯示出來
    // Reveals every child of content, including any already there: one child per 0.1 s after an
    // initial 0.1 s, so 4 icons take about 0.5 s. Each child must have an Animation/Item_Particles
    // path.
    foreach (Transform _t in GetGO("content").transform)
    {
      yield return new WaitForSeconds(0.1f); // 當下 加入的節點 頓一下 頓完後 讓上一個 顯示出來
      _t.transform.Find("Animation/Item_Particles").gameObject.SetActive(true);
      _t.gameObject.SetActive(true);
    }

    if (iCallback != null)
    {
      iCallback();
    }

    yield return null;
  }

  /// <summary>
  /// Places the role icon under the copy's Hero_Root, then the copy under content, then reports one
  /// loaded icon.
  /// </summary>
  void CreatRoleIcon(RoleMain iRole, GameObject iIconCopy, Action iCreateOverAction)
  {
    Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iRole, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) => {
      iRoleMainIcon.LongPressEnterLibary();
      iRoleMainIcon.SetIconType_Role(isDetail: false);
      iRoleMainIcon.gameObject.AddChild(iIconCopy.transform.Find_Enhance("Hero_Root").gameObject, false);
      iIconCopy.AddChild(GetGO("content"), false);
      iCreateOverAction();
    });
  }

  /// <summary>
  /// Converts the role to an item whose icon goes under the same copy's Shred_Root, then reports
  /// one more loaded icon.
  /// </summary>
  void CreateRolePromoteItemIcon(RoleMain iRole, GameObject iIconCopy, Action iCreateOverAction)
  {
    Singleton<GlobalIconModule>.Ins.GetItemIcon(RPSUtility.Convert.ToItem(iRole), (Item iItem, ItemIcon iItemIcon) => {
      iItemIcon.SetNum(iItem.amount);
      iItemIcon.gameObject.AddChild(iIconCopy.transform.Find_Enhance("Shred_Root").gameObject, false);
      iCreateOverAction();
    });
  }
}
