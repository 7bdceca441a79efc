/*
 * Fills the element popup once, on Start, from the role now selected in UIPreferecneModule. It
 * sets the element name, then an attack text and a defence text for each of the six elements. The
 * texts are found by names such as "Wind_Atk" or "Fire_Def", and any that the prefab lacks is
 * skipped.
 */
using System;
using UnityEngine;

/// <summary>
/// 屬性相剋說明: the element of the role under review, with its attack and defence rates against
/// each element (RoleElementData).
/// </summary>
public class RoleGrowth_ElementEffect : RoleGrowth_PopupBase
{
    /// <summary>
    /// This overrides the base Start, so UIInitEnd is called here, after the texts are set.
    /// </summary>
    protected override void Start()
    {
        RoleElementData _element = Singleton<UIPreferecneModule>.Ins.getClickRoleMainData().RoleDataSetting.element;
        SetText("Element_Name", _element.elementName);
        SetRate("Wind", _element.windAtk_per, _element.windDef_per);
        SetRate("Earth", _element.earthAtk_per, _element.earthDef_per);
        SetRate("Water", _element.waterAtk_per, _element.waterDef_per);
        SetRate("Fire", _element.fireAtk_per, _element.fireDef_per);
        SetRate("Light", _element.lightAtk_per, _element.lightDef_per);
        SetRate("Dark", _element.darkAtk_per, _element.darkDef_per);
        UIInitEnd();
    }

    /// <summary>相對某屬性的攻擊、防禦 (萬分比，顯示為百分比)</summary>
    private void SetRate(string iElement, int iAtk_per, int iDef_per)
    {
        // Both texts use the shared percent phrase, filled with the rate converted from
        // ten-thousandths by RPSUtility.
        SetText(iElement + "_Atk", GetGameText(eGameText.UIPhrase.Global.percent, RPSUtility.Convert.TENMILLToPercent(iAtk_per)));
        SetText(iElement + "_Def", GetGameText(eGameText.UIPhrase.Global.percent, RPSUtility.Convert.TENMILLToPercent(iDef_per)));
    }

    private void SetText(string iGOName, string iText)
    {
        GameObject _go = GetGO(iGOName);
        if (_go != null) { _go.SetText(iText); }
    }
}
