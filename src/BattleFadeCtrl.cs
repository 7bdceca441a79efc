/*
 * Labels a battle fade overlay with BattleMapSystem's region and area/section names on Start, then
 * plays its Animator's fade states on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleFadeCtrl : MonoBehaviour
{
    Animator FaderCtrl;
    Text SceneName_Text_01;
    Text SceneName_Text_02;

    void Start()
    {
        FaderCtrl = GetComponent<Animator>();

		// Start throws unless a direct child with this exact name carries a Text.
		SceneName_Text_01 = transform.Find ("SceneName_Text_01").gameObject.GetComponent<Text> ();
		SceneName_Text_01.text = Singleton<BattleMapSystem>.Ins.GetRegionName ();

		SceneName_Text_02 = transform.Find ("SceneName_Text_02").gameObject.GetComponent<Text> ();
		SceneName_Text_02.text = Singleton<BattleMapSystem>.Ins.GetAreaAndSectionName ();
    }

	public void FadeIn()
	{
		// Before Start runs, FaderCtrl is still null, so this call does nothing.
		if (FaderCtrl != null) {
			FaderCtrl.CrossFade ("FadeIn", 0);
		}
	}
	public void FadeOut()
	{
		if (FaderCtrl != null) {
			FaderCtrl.CrossFade ("FadeOut", 0);
		}
	}
}
