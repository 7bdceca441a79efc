/*
 * Unity component whose OnPlayAnim handler takes an animation state name and does nothing with it.
 */
using UnityEngine;

public class AnimaEvent_PromoteStar : MonoBehaviour {
    void OnPlayAnim(string iStateName) {

    }
}
