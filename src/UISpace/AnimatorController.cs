/*
 * Plays named clips from a fixed play list on either an Animator or a legacy Animation, chosen by
 * the constructor, and reports when each clip finishes. Requests by name are turned into list
 * indexes, and all immediate requests go through Play_UseCrossFade. That method records the
 * current state and index, starts playback, and launches waiting coroutines through
 * TeldatiaThread.Start. Those coroutines wait for the clip length, then clear the playing flag,
 * raise DoOverAction with the state and index, and run the one-shot player over action. An
 * optional target action can fire at a fraction of the clip length, and every wait ends early once
 * both animation references read as null.
 */
using UnityEngine;
using UISpace;

namespace UISpace
{
    using System.Collections;
    using System;

    /// <summary>
    /// Animaton & Animator 動畫播放器，使用專屬的播放清單
    /// </summary>
    public class AnimatorController
    {
        /// <summary>動畫播放「完畢時」呼叫函式</summary>
        public event Action<string, byte> DoOverAction;

        /// <summary>使用者自訂 :　在動畫播放時間的 n% 時呼叫 DoTargetAction，預設為 1，即是在動畫結束時呼叫</summary>
        private float m_doOverActionCallbackTimingRate = 1f; //動畫播放時間只百分之幾開始呼叫

        /// <summary>播放 Unity3D Animator</summary>
        private Animator m_animator;

        /// <summary>播放 Unity3D Animation</summary>
        private Animation m_animation;

        /// <summary>廣播訊息文字清單</summary>
        private string[] m_aryOfBroadcastDetailList;

        /// <summary>播放清單的 Index</summary>
        private byte m_indexOfPlayList;

        /// <summary>當前播放的字串 State</summary>
        private string m_playState;

        /// <summary>設定為動畫需等待時間</summary>
        private float m_lengthOfWaitTime;

        /// <summary>播放完成 Action</summary>
        private Action m_playerOverAction;

        /// <summary>完成目的委託</summary>
        private Action<string, int> m_doTargetAction;

        /// <summary>防止播放中連打</summary>
        private bool m_isPlaying;

        /// <summary>
        /// Only one of m_animator and m_animation is set, and the other stays null;
        /// Play_UseCrossFade uses the Animator whenever it is non-null.
        /// </summary>
        public AnimatorController(Animator targetAnimator, params string[] broadcastDetailList)
        {
            this.m_animator = targetAnimator;
            this.m_aryOfBroadcastDetailList = broadcastDetailList;
        }

        public AnimatorController(Animation targetAnimation, params string[] broadcastDetailList)
        {
            this.m_animation = targetAnimation;
            this.m_aryOfBroadcastDetailList = broadcastDetailList;
        }

        /// <summary>使用名稱來播放動畫</summary>
        public void PlayListOf(string playState)
        {
            byte _index;
            if (IsGetIndexAtPlayList(playState, out _index))
            {
                // The found byte index converts to int and goes through the index overload, so
                // name and index requests share one path.
                this.PlayListOf(_index);
            }
        }

        /// <summary>使用清單索引來播放動畫</summary>
        public void PlayListOf(int iIndex)
        {
            this.Play_UseCrossFade(iIndex, 0);
        }

        /// <summary>延遲播放，但不關閉 Game object</summary>
        public void PlayListOf(string playState, float second)
        {
            byte _index;
            if (IsGetIndexAtPlayList(playState, out _index))
            {
                this.PlayListOf(_index, second);
            }
        }

        /// <summary>延遲播放，但不關閉 Game object</summary>
        public void PlayListOf(int index, float second)
        {
            // The delay runs in a coroutine, and the index is only validated, by
            // Play_UseCrossFade, once the delay ends.
            TeldatiaThread.Start(delayPlay(index, second));
        }

        /// <summary>使用清單索引來播放動畫，並傳入完成時 Action / Active GameObject</summary>
        public void PlayListOf(int iIndex, Action iPlayerOverAction)
        {
            // The over action is stored before playing and is cleared after it runs once in
            // WaitAnimaEndTime.
            this.m_playerOverAction = iPlayerOverAction;
            this.PlayListOf(iIndex);
        }

        public void PlayCrossFade(int iIndex, float iCrossFadeTime = 0.3f)
        {
            this.Play_UseCrossFade(iIndex, iCrossFadeTime);
        }

        /// <summary>使用清單索引來播放動畫，使用自訂的動畫結尾Action，防止連打</summary>
        public void PlayCantDoubleHit(int iIndex, Action iPlayerOverAction)
        {
            // m_isPlaying is cleared by WaitAnimaEndTime or Set_CanHit, so a second call during
            // playback only logs a warning and keeps the first callback.
            if (!m_isPlaying)
            {
                this.m_playerOverAction = iPlayerOverAction;
                this.PlayListOf(iIndex);
            }
            else
            {
                Debug.LogWarning("DoubleHit");
            }
        }

        /// <summary>判斷動畫是否正在進行傳遞的動作</summary>
        public bool IsNameState(string state)
        {
            if (this.m_animation != null)
            {
                // For a legacy Animation this checks whether the clip with this name is currently
                // playing.
                return this.m_animation.IsPlaying(state);
            }
            return this.m_animator.GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        public bool IsSameAnimator(Animator iAnimator)
        {
            return m_animator == iAnimator;
        }

        /// <summary>設置狀態結束</summary>
        public void Set_CanHit()
        {
            this.m_isPlaying = false;
        }

        public void SetTiming_DoTargetAction(float iTimeRate, Action<string, int> iDoTargetAction)
        {
            // The rate must be in (0, 1]; with 0.5 and a 2 second clip, the target action runs 1
            // second after the clip's state is reached. Invalid rates leave the previous rate and
            // action in place.
            if (iTimeRate > 1 || iTimeRate <= 0)
            {
                Debug.LogError("Error Time Rate : " + iTimeRate + " (0 < iTimeRate <= 1)");
                return;
            }
            this.m_doOverActionCallbackTimingRate = iTimeRate;
            this.m_doTargetAction = iDoTargetAction;
        }

        /// <summary>清除DoOverAction，GUI重Load資料狀態使用</summary>
        public void ClearOverAction()
        {
            this.DoOverAction = null;
        }

        /// <summary>取得當前播放名單的索引值</summary>
        private bool IsGetIndexAtPlayList(string playState, out byte idx)
        {
            idx = 0;
            // idx stops at the first match, or at the list length when nothing matches. With the
            // list Open, Close, 'Close' gives 1 and 'Idle' gives 2, which fails the length check
            // below; matching is case sensitive.
            foreach (string aryElement in m_aryOfBroadcastDetailList)
            {
                if (aryElement.Equals(playState))
                {
                    break;
                }
                idx++;
            }
            bool _isGetsIndex = idx < this.m_aryOfBroadcastDetailList.Length;
            if (!_isGetsIndex)
            {
                Debug.LogError("playState : " + playState + " 不存在於播放清單中");
            }
            return _isGetsIndex;
        }

        /// <summary>設定為動畫需等待時間</summary>
        private IEnumerator delayPlay(int index, float second)
        {
            yield return new WaitForSeconds(second);
            // A controller released during the delay plays nothing.
            if (IsRelease())
            {
                yield break;
            }

            this.PlayListOf(index);
        }

        /// <summary>自動使用 Animator / Animation 來播放 by CrossFate</summary>
        private void Play_UseCrossFade(int index, float iCrossFate)
        {
            // Out-of-range indexes are logged and ignored, without changing the current state or
            // the playing flag.
            if (index >= this.m_aryOfBroadcastDetailList.Length || index < 0)
            {
                Debug.LogError("Index is Error index : " + index + " For BroadcastDetailList length!!");
                return;
            }
            this.m_playState = m_aryOfBroadcastDetailList[index];
            this.m_indexOfPlayList = (byte)index;

            if (this.m_animator != null)
            {
                if (this.m_animator.isActiveAndEnabled)
                {
                    // The Animator path plays only when the component is active and enabled and
                    // layer 0 has a state with that name. If the state is missing, m_isPlaying
                    // becomes false; if the Animator is inactive, it keeps its prior value. In
                    // neither case is a completion wait scheduled.
                    m_isPlaying = this.m_animator.HasState(0, Animator.StringToHash(this.m_playState));

                    if (m_isPlaying)
                    {
                        // Animator.CrossFade takes the transition duration as a fraction of the
                        // state length, so the default 0.3 means 30 percent, not 0.3 seconds;
                        // PlayListOf passes 0 for an instant switch.
                        this.m_animator.CrossFade(this.m_playState, iCrossFate);
                        TeldatiaThread.Start(AnimatorCoroutine());
                    }
                }
            }
            else
            {
                m_isPlaying = true;
                this.m_animation.Play(this.m_playState);
                // The legacy path marks the controller as playing unconditionally and reads the
                // clip length right away.
                this.AnimationCoroutine();
            }
        }

        /// <summary>若為 Animator 則會等到動畫播放完成才進行 Action 呼叫</summary>
        private IEnumerator AnimatorCoroutine()
        {
            while (true)
            {
                // The Animator reports the new state only after the crossfade begins, so this
                // polls once per frame until layer 0 names it, stopping only if the controller is
                // released.
                if (!this.m_animator.GetCurrentAnimatorStateInfo(0).IsName(this.m_playState))
                {
                    yield return null;
                    if (IsRelease())
                    {
                        yield break;
                    }
                }
                else
                {
                    // One more frame passes before the clip info is read; if layer 0 has no clip,
                    // m_lengthOfWaitTime keeps its previous value.
                    yield return null;
                    if (IsRelease())
                    {
                        yield break;
                    }

                    if (this.m_animator.GetCurrentAnimatorClipInfo(0).Length > 0)
                    {
                        this.m_lengthOfWaitTime = this.m_animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                    }
                    break;
                }
            }

            // The target-action wait starts only if an action has been set, and both waits use the
            // m_lengthOfWaitTime just read.
            try
            {
                if (this.m_doTargetAction != null)
                {
                    TeldatiaThread.Start(this.WaitToDoTargetAction());
                }
                TeldatiaThread.Start(this.WaitAnimaEndTime());
            }
            catch (Exception _e)
            {
                Debug.LogError("在執行 AnimatorController 的call back時catch到exception : " + _e + "，請檢察給DoOverAction 或 初始化時給定參數iPlayerOverAction的邏輯");
            }
        }

        private void AnimationCoroutine()
        {
            // The legacy path waits the full clip length with no target-action timing, so
            // SetTiming_DoTargetAction only affects the Animator path.
            this.m_lengthOfWaitTime = this.m_animation.GetClip(this.m_playState).length;

            TeldatiaThread.Start(this.WaitAnimaEndTime());
        }

        private IEnumerator WaitAnimaEndTime()
        {
            // 複製當下的 m_playState / m_indexOfPlayList，避免播放期間被改動導致回呼錯誤
            var _state = this.m_playState;
            byte _idx = this.m_indexOfPlayList;

            // The wait length is read here at the start of the wait, along with the captured state
            // and index, so a later play that changes these fields does not alter this wait's
            // callbacks.
            yield return new WaitForSeconds(this.m_lengthOfWaitTime);
            if (IsRelease())
                yield break;
            // The playing flag is cleared before the callbacks run, so a callback may start the
            // next clip; DoOverAction runs before the one-shot player action.
            this.m_isPlaying = false;
            if (this.DoOverAction != null)
            {
                this.DoOverAction(_state, _idx);
            }
            if (this.m_playerOverAction != null)
            {
                this.m_playerOverAction();
                this.m_playerOverAction = null;
            }
        }

        private IEnumerator WaitToDoTargetAction()
        {
            string _state = this.m_playState;
            byte _idx = this.m_indexOfPlayList;

            // Fires after the rate times the clip length, so a rate of 0.25 on a 4 second clip
            // fires at 1 second, using the state and index captured above.
            yield return new WaitForSeconds(this.m_lengthOfWaitTime * this.m_doOverActionCallbackTimingRate);
            if (IsRelease())
                yield break;
            this.m_doTargetAction(_state, _idx);
        }

        /// <summary>當 Action 設定釋放則不再執行 Coroutine</summary>
        private bool IsRelease()
        {
            // Unity's overloaded equality also treats destroyed components as null, so destroying
            // the animated object ends every pending wait.
            return this.m_animator == null && this.m_animation == null;
        }
    }
}
