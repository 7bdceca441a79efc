/*
 * Drives a hero showcase panel whose two animators crossfade between a standby state and an active
 * state, named by the four string fields. CallStandy can also fill in the title, quality and
 * dialog text from an actor. Each animator and text field is optional and is skipped when it is
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTurtoise_SpecialHero : MonoBehaviour {
    public Animator MainAnimator;
    public Animator RoleAnimator;
    public Text TitleText;
    public Text ContentText;
    public Text DialogText;

    public string M_standyStr = string.Empty;
    public string M_activeStr = string.Empty;
    public string R_standyStr = string.Empty;
    public string R_activeStr = string.Empty;

    public void CallStandy(Actor iActor = null, string iDialog = "") {
		if (MainAnimator != null) {
			// 0.2 is a normalized transition length, so the blend lasts a fifth of the target
			// state's length.
			MainAnimator.CrossFade(M_standyStr , 0.2f);
		}
		if (RoleAnimator != null) {
			RoleAnimator.CrossFade(R_standyStr , 0.2f);
		}
        // Without an actor only the animations change, and the texts keep whatever they showed
        // before.
        if (iActor != null) {
                    if (TitleText != null) { TitleText.text = iActor.memberData.RoleMain.Name; }
                    if (ContentText != null) { ContentText.text = iActor.memberData.RoleMain.RoleDataSetting.qualityTitle; }
            if (DialogText != null) { DialogText.text = iDialog; }
        }
    }
    public void CallActive() {
		if (MainAnimator != null) {
            MainAnimator.CrossFade(M_activeStr , 0.2f);
		}
		if (RoleAnimator != null) {
			RoleAnimator.CrossFade(R_activeStr , 0.2f);
		}
    }
}
