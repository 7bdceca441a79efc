/*
 * Shared helpers that run on UI prefabs after they are created. They name the prefab and set its
 * canvas plane distance, swap a placeholder node for another object, log missing scripts, replace
 * Text contents from a translation table, test whether the first child's Animator has the bring-in
 * or dismiss state, and drive progress bars. The methods are independent and keep no state beyond
 * constants.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RPSUtility
{
	/// <summary>
	/// UI 共用處理：Prefab 建立後的設定、進場/退場動畫的判斷、節點替換、文字翻譯、進度條。
	/// </summary>
	public static class UI
	{
		/// <summary>
		/// 進場前先把畫面的子物件放到畫面外(offsetMin/offsetMax)，進場時才移到正確位置
		/// </summary>
		public static readonly Vector2 Const_RectTransform_OutScreen_localPosition = new Vector2(10000f, 10000f);

		/// <summary>
		/// Animator.StringToHash is taken from these names, so they must match the state names in
		/// the controllers.
		/// </summary>
		public const string const_AnimState_BringIn = "BringIn";
		public const string const_AnimState_Dismiss = "Dismiss";

		/// <summary>
		/// UI Prefab 建立後的設定：以資源ID命名，Canvas 距離攝影機 iPlaneDistance
		/// </summary>
		public static void UIPrefabProcess(GameObject iUIGameObject, string iAssetID, float iPlaneDistance)
		{
			iUIGameObject.name = iAssetID;
			Canvas _canvas = iUIGameObject.GetorAddComponent<Canvas>();
			// planeDistance only takes effect when the Canvas renders in Screen Space - Camera
			// mode.
			_canvas.planeDistance = iPlaneDistance;
		}

		/// <summary>
		/// 節點替換：iNewGO 取代 iOrgGO 在父節點中的位置、名稱與 RectTransform 設定，iOrgGO 被銷毀
		/// </summary>
		public static void ChangeUIObj(GameObject iOrgGO, GameObject iNewGO)
		{
			Transform _parent = iOrgGO.transform.parent;
			// The index is read before iNewGO joins the same parent. SetSiblingIndex then places
			// iNewGO in the original's slot, and SetParent with false keeps its local values.
			int _siblingIndex = iOrgGO.transform.GetSiblingIndex();

			iNewGO.transform.SetParent(_parent, false);
			iNewGO.transform.SetSiblingIndex(_siblingIndex);
			iNewGO.name = iOrgGO.name;
			iNewGO.SetActive(iOrgGO.activeSelf);

			RectTransform _orgRect = iOrgGO.GetComponent<RectTransform>();
			RectTransform _newRect = iNewGO.GetComponent<RectTransform>();
			// Layout is copied only when both objects have a RectTransform; otherwise only the
			// scale is copied.
			if (_orgRect != null && _newRect != null)
			{
				_newRect.anchorMin = _orgRect.anchorMin;
				_newRect.anchorMax = _orgRect.anchorMax;
				_newRect.pivot = _orgRect.pivot;
				_newRect.sizeDelta = _orgRect.sizeDelta;
				_newRect.anchoredPosition = _orgRect.anchoredPosition;
			}
			iNewGO.transform.localScale = iOrgGO.transform.localScale;

			// Object.Destroy takes effect at the end of the frame, so iOrgGO is still in the
			// hierarchy for the rest of this frame.
			Object.Destroy(iOrgGO);
		}

		/// <summary>
		/// 檢查 Prefab 上遺失的腳本(Missing Script)並記錄錯誤
		/// </summary>
		public static void Check_MissingScript(GameObject iGameObject)
		{
			// Passing true includes inactive objects, and the root's own Transform is part of the
			// result.
			foreach (Transform _transform in iGameObject.GetComponentsInChildren<Transform>(true))
			{
				foreach (Component _component in _transform.GetComponents<Component>())
				{
					// A component whose script is missing comes back as null from GetComponents.
					if (_component == null)
					{
						Debug.LogError("Prefab：" + iGameObject.name + " 的物件 " + global::Utility.GetTransformPath(iGameObject.transform, _transform) + " 有遺失的腳本");
					}
				}
			}
		}

		/// <summary>
		/// 將 Prefab 內所有 Text 的原文換成目前語系的譯文(iLanguageDictionary：原文 → 譯文)
		/// </summary>
		public static void TextTranslate(GameObject iGameObject, Hashtable iLanguageDictionary)
		{
			if (iLanguageDictionary == null || iLanguageDictionary.Count == 0)
			{
				return;
			}

			foreach (Text _text in iGameObject.GetComponentsInChildren<Text>(true))
			{
				// The whole text is the key. The Hashtable gives null for a missing key, so texts
				// with no entry keep their original.
				string _translated = _text.text == null ? null : iLanguageDictionary[_text.text] as string;
				if (_translated != null)
				{
					_text.text = _translated;
				}
			}
		}

		/// <summary>
		/// 畫面的第一個子節點是否有可播放進場狀態的 Animator
		/// </summary>
		public static bool IsHaveUiAnim_Bringin(GameObject iUIGameObject)
		{
			return IsHaveUiAnimState(iUIGameObject, true);
		}

		/// <summary>
		/// 畫面的第一個子節點是否有可播放退場狀態的 Animator
		/// </summary>
		public static bool IsHaveUiAnim_Dismiss(GameObject iUIGameObject)
		{
			return IsHaveUiAnimState(iUIGameObject, false);
		}

		static bool IsHaveUiAnimState(GameObject iUIGameObject, bool iIsBringIn)
		{
			// Only the first child is inspected; with no children the answer is false.
			if (iUIGameObject.transform.childCount == 0)
			{
				return false;
			}

			GameObject _animGO = iUIGameObject.transform.GetChild(0).gameObject;
			Animator[] _animators = _animGO.GetComponents<Animator>();
			// Only the first Animator is used, and the state is looked up on layer 0.
			if (_animators.Length == 0 || _animators[0].runtimeAnimatorController == null)
			{
				return false;
			}

			string _stateName = iIsBringIn ? GetAnimBringIn_StateName(_animGO) : GetAnimDismiss_StateName(_animGO);
			return _animators[0].HasState(0, Animator.StringToHash(_stateName));
		}

		/// <summary>
		/// 進場動畫的狀態名稱
		/// </summary>
		public static string GetAnimBringIn_StateName(GameObject iAnimGameObject)
		{
			return const_AnimState_BringIn;
		}

		/// <summary>
		/// 退場動畫的狀態名稱
		/// </summary>
		public static string GetAnimDismiss_StateName(GameObject iAnimGameObject)
		{
			return const_AnimState_Dismiss;
		}

		/// <summary>
		/// 設定進度條：填滿型(Filled)的圖片設定 fillAmount，其他圖片以寬度縮放表示比例(0~1)
		/// </summary>
		public static void SetImageFillment(Image iImage, float iRate)
		{
			// The rate is clamped: 1.4 becomes 1 and -0.2 becomes 0. Other image types set the x
			// scale to the rate and keep y and z, so the bar shrinks toward its pivot.
			float _rate = Mathf.Clamp01(iRate);
			if (iImage.type == Image.Type.Filled)
			{
				iImage.fillAmount = _rate;
			}
			else
			{
				Vector3 _scale = iImage.transform.localScale;
				iImage.transform.localScale = new Vector3(_rate, _scale.y, _scale.z);
			}
		}
	}
}
