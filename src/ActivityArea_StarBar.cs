/*
 * Shows an activity area's star progress: the star total as a fraction of the third chest's star
 * count, a fill bar, and for each of the three chests whether it is locked, claimable or claimed.
 * Any of these parts missing from the hierarchy is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活動關卡分區的星數進度條：目前星數 / 第三階星數，以及三個星數寶箱的狀態(未達成、可領取、已領取)
/// </summary>
public class ActivityArea_StarBar : MonoBehaviour
{
    /// <summary>
    /// 所在的活動關卡介面
    /// </summary>
    public GameObject ActivityArea_UI;

    private static readonly string[] const_ChestNames = { "Chest_1", "Chest_2", "Chest_3" };

    public void SetChestStatus(SpecialAreaData iSpAreaData)
    {
        int[] _chestStars = { iSpAreaData.starCount1, iSpAreaData.starCount2, iSpAreaData.starCount3 };
        int _maxStar = iSpAreaData.starCount3;

        Transform _countText = transform.Find_Enhance("ClearingBottom_Text");
        if (_countText != null)
        {
            _countText.gameObject.SetText(string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction), iSpAreaData.allStar, _maxStar));
        }
        Transform _bar = transform.Find_Enhance("DatabaseBar");
        if (_bar != null && _maxStar > 0)
        {
            // The fill is the star total over the top tier, clamped to 0–1: 12 of 30 fills 0.4,
            // and 45 of 30 fills 1. It is skipped when the top tier is 0.
            _bar.GetComponent<Image>().fillAmount = Mathf.Clamp01((float)iSpAreaData.allStar / _maxStar);
        }

        for (int i = 0; i < const_ChestNames.Length; i++)
        {
            Transform _chest = transform.Find_Enhance(const_ChestNames[i]);
            if (_chest == null)
            {
                continue;
            }
            // receiveStarReward 的 -1 為尚未領取
            bool _isReceived = iSpAreaData.receiveStarReward[i] != -1;
            bool _isReach = iSpAreaData.allStar >= _chestStars[i];
            SetChild(_chest, "Received", _isReceived);
            // CanReceive needs the chest's star count reached and no claim recorded; for example,
            // with tiers 10, 20 and 30 and 25 stars, the third chest stays locked.
            SetChild(_chest, "CanReceive", !_isReceived && _isReach);
            SetChild(_chest, "Lock", !_isReach);
        }
    }

    private void SetChild(Transform iChest, string iName, bool iActive)
    {
        Transform _child = iChest.Find(iName);
        if (_child != null)
        {
            _child.gameObject.SetActive(iActive);
        }
    }
}
