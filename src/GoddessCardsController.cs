/*
 * Builds revealed card prefabs for a single draw or a multi draw, one per BackGround result, and
 * invokes a completion action after the last asynchronous creation finishes. m_createCounter is
 * shared state: each Set method sets it to the number of cards, and each creation callback
 * decrements it. Starting a new set before earlier callbacks arrive therefore mixes both counts.
 * Before a new card is added, each slot keeps its first child and loses its second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GoddessCardsController : SubUIBase
{
    #region ~ local variable ~
    private GameObject m_root_One_Card;
    private GameObject m_root_Ten_Card;
    private int m_createCounter;
    #endregion


    #region ~ Main ~
    void Awake()
    {
        m_root_One_Card = GetGO(GetGO("One").transform, "Card");
        m_root_Ten_Card = GetGO("Ten");
    }


    public void SetSingleDrawQuailty(BackGround iBackGround, Action iCreateOverAction)
    {
        m_createCounter = 1;
        OnSettingCardPrefab(iBackGround, m_root_One_Card.transform, iCreateOverAction);
    }

    public void SetTenDrawQuailty(List<BackGround> iLzt_BackGround, Action iCreateOverAction)
    {
        // The counter starts at the list count, but only slots that exist under the Ten root are
        // filled, so the list must not be longer than the child count or the action never fires;
        // an empty list creates nothing and never invokes it.
        m_createCounter = iLzt_BackGround.Count;

        Transform _tenCardParent = m_root_Ten_Card.transform;

        for (int i = 0, _parentCounter = _tenCardParent.childCount; i < _parentCounter; i++)
        {
            if (i < m_createCounter)
            {
                OnSettingCardPrefab(iLzt_BackGround[i], _tenCardParent.GetChild(i), iCreateOverAction);
            }
        }
    }

    private void OnSettingCardPrefab(BackGround iBackGround, Transform iRootTrans, Action iCreateOverAction)
    {
        // Removes the card left at child index 1 by an earlier draw; Destroy takes effect at the
        // end of the frame, and only that one child is removed.
        if (IsChildCountBiggerThanOne(iRootTrans))
        {
            Destroy(iRootTrans.GetChild(1).gameObject);
        }

        CreateCardsPrefab(iBackGround, iRootTrans.gameObject, iCreateOverAction);
    }


    private bool IsChildCountBiggerThanOne(Transform iGobjTrans)
    {
        return iGobjTrans.childCount > 1;
    }

    private void CreateCardsPrefab(BackGround iBackGround, GameObject iRoot, Action iCreateOverAction)
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(GetCardsPrefabName(iBackGround), (iCardGobj) =>
        {
            Utility.AddChild(iCardGobj, iRoot, false);


            // The pre-decrement lets the last callback see zero; a null action is allowed.
            if (--m_createCounter == 0 && iCreateOverAction != null)
            {
                iCreateOverAction();
            }
        });
    }

    string GetCardsPrefabName(BackGround iBackGround)
    {
        // Roles choose a prefab by eRear; other results choose by converted quality, with
        // equipment and non-equipment in separate series, and unmatched values fall back to the
        // first prefab of their series.
        if (iBackGround.IsRole)
        {
            switch (iBackGround.eRear)
            {
                case eRear.N: return "Gacha_Card_Char_01";
                case eRear.R: return "Gacha_Card_Char_02";
                case eRear.SR: return "Gacha_Card_Char_03";
                case eRear.SSR: return "Gacha_Card_Char_04";
                case eRear.LR: return "Gacha_Card_Char_05";
                case eRear.UR: return "Gacha_Card_Char_06";

                default: return "Gacha_Card_Char_01";
            }
        }
        else
        {
            eQualityTypeData _qualityData = RPSUtility.Convert.GeteQualityDataBy(iBackGround.eQualityType);

            if (iBackGround.IsEquip)
            {
                switch (_qualityData)
                {
                    case eQualityTypeData.White: return "Goddess_Card_11";
                    case eQualityTypeData.Green: return "Goddess_Card_12";
                    case eQualityTypeData.Blue: return "Goddess_Card_13";
                    case eQualityTypeData.Purple: return "Goddess_Card_14";
                    case eQualityTypeData.Gold: return "Goddess_Card_15";

                    default: return "Goddess_Card_11";
                }
            }
            else
            {
                switch (_qualityData)
                {
                    case eQualityTypeData.White: return "Goddess_Card_01";
                    case eQualityTypeData.Green: return "Goddess_Card_02";
                    case eQualityTypeData.Blue: return "Goddess_Card_03";
                    case eQualityTypeData.Purple: return "Goddess_Card_04";
                    case eQualityTypeData.Gold: return "Goddess_Card_05";

                    default: return "Goddess_Card_01";
                }
            }
        }
    }
    #endregion
}
