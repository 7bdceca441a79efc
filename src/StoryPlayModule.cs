/*
 * Plays scripted story "takes": a public entry point sets the play kind and click mode, loads a
 * take asset by name, deserializes it into a JSONTake, loads a scene if the take names one,
 * gathers every asset the take lists, and hands the take to ParseTakeModule to build tweens.
 * Tweens registered through OnCacheStoryBlockSetting are grouped by block number and played in
 * ascending order once StartPlayStroy runs. During play, OnStoryUIClick advances the story in a
 * way that depends on the play kind. Playback ends through TweenListPlayOver or
 * CloseAllTeachingTakeObj, which tear down cached objects, restore scene roots and BGM, and run
 * the stored play-over callback at most once. m_isStoryPlaying keeps a second story from starting
 * while one runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using JsonFx.Json;
using System.Linq;

public class StoryPlayModule : DataModuleBase
{
	/// <summary>
	/// When true, IsPlayStory reports every take as playable, though the take name is still
	/// recorded as played.
	/// </summary>
	public static bool IsReplayStory = false;

	/// <summary>
	/// Chooses how clicks and tween completion are handled and which scene cleanup
	/// OnComeBackToSceneSetting runs; BreakStory matches none of the kind-specific branches.
	/// </summary>
	public enum ePlayStoryType
	{
		Font,//頭端劇情
		Rear,//尾端劇情
		Single,//單獨劇情
		Partial,//片段劇情
		DynamicDialog,//動態對話框
		Switcher,//劇情切換器
		Tutorial,//教學
		BattleTutorial,//戰鬥中教學文字
		UseClickPushDialog,
		BreakStory
	}
	/// <summary>
	/// Set by each entry point before loading; read by the click handler, TweenListPlayOver and the
	/// teardown.
	/// </summary>
	private ePlayStoryType m_ePlayStoryType;
	/// <summary>
	/// Created in Start, emptied in Clear and read through GetMat and GetSpr.
	/// </summary>
	private Dictionary<string, Material> storyMat;
	private Dictionary<string, Sprite> storySpr;
	/// <summary>
	/// Returned by GetFont whatever name is asked for.
	/// </summary>
	private Font font;

	/// <summary>
	/// Groups tweens by block number, then after Sort plays the blocks one at a time in ascending
	/// order; each push stops the current block before starting the next.
	/// </summary>
	private class StoryBlockController
	{
		/// <summary>
		/// Carries one tween's block number and whether that tween closes a dialogue.
		/// </summary>
		public class DialogueType
		{
			public int TargetStoryBlock;
			public bool IsCloseDialogue;
		}

		/// <summary>
		/// When true, every auto-push request advances; the module builds controllers with false,
		/// so auto-push relies on the per-block close flag.
		/// </summary>
		private bool m_isAutoPush;

		/// <summary>
		/// Filled by Sort, so pushes made before Sort find it empty and start nothing.
		/// </summary>
		private Queue<StoryBlock> m_queue_StoryBlock;
		/// <summary>
		/// Block numbers holding at least one close-dialogue tween, possibly repeated; it must be
		/// sorted before the BinarySearch in PushStoryBlock.
		/// </summary>
		private List<int> m_lzt_closeDialogue = new List<int>();
		private Dictionary<int, StoryBlock> m_dic_StoryBlock = new Dictionary<int, StoryBlock>();

		/// <summary>
		/// True while the block now playing is in the close-dialogue list.
		/// </summary>
		private bool m_isAutoPushNextStory;
		private StoryBlock m_now_StoryBlack;

		public StoryBlockController(bool iIsAutoPush)
		{
			m_isAutoPush = iIsAutoPush;
			m_queue_StoryBlock = new Queue<StoryBlock>();
		}

		/// <summary>
		/// Adds the tween to the block with its number, creating the block on first use; tweens
		/// tagged 3, 1, 3 give block 1 with one tween and block 3 with two.
		/// </summary>
		public void OnCacheStoryBlockSetting(DialogueType iDialogueType, AMTween iAMTween)
		{
			int _targetStoryBlock = iDialogueType.TargetStoryBlock;
			StoryBlock _storyBlock;
			if (m_dic_StoryBlock.TryGetValue(_targetStoryBlock, out _storyBlock))
			{
				_storyBlock.AddCacheAMTween(iAMTween);
			}
			else
			{
				_storyBlock = new StoryBlock(_targetStoryBlock);
				_storyBlock.AddCacheAMTween(iAMTween);
				m_dic_StoryBlock.Add(_targetStoryBlock, _storyBlock);
			}

			if (iDialogueType.IsCloseDialogue)
			{
				m_lzt_closeDialogue.Add(_targetStoryBlock);
			}
		}

		/// <summary>
		/// Call after all tweens are cached and before the first push; the queue is rebuilt from
		/// every block sorted by number, so blocks 3 and 1 are queued as 1 then 3.
		/// </summary>
		public void Sort()
		{
			m_lzt_closeDialogue.Sort();

			List<StoryBlock> _lzt_StoryBlock = new List<StoryBlock>(m_dic_StoryBlock.Values);
			_lzt_StoryBlock.Sort();
			m_queue_StoryBlock = new Queue<StoryBlock>(_lzt_StoryBlock);
		}

		/// <summary>
		/// Stopping first disposes the old block's tweens before the next block wakes its own; with
		/// the queue empty, the last block is stopped and nothing new starts.
		/// </summary>
		public void OnPushStoryBlock()
		{
			if (m_now_StoryBlack != null)
			{
				StopPlayingStoryBlock();
			}

			PushStoryBlock();
		}

		/// <summary>
		/// Advances only when the current block has a close-dialogue tween or the controller was
		/// built with auto-push.
		/// </summary>
		public void OnAutoPushStoryBlock()
		{
			if (m_isAutoPushNextStory || m_isAutoPush)
			{
				OnPushStoryBlock();
			}
		}

		private void PushStoryBlock()
		{
			if (m_queue_StoryBlock.Count > 0)
			{
				m_now_StoryBlack = m_queue_StoryBlock.Dequeue();
				// BinarySearch gives a non-negative index only when the number is found, which
				// needs the list sorted by Sort.
				m_isAutoPushNextStory = (m_lzt_closeDialogue.BinarySearch(m_now_StoryBlack.GetStoryBlock()) >= 0);
				m_now_StoryBlack.StartDisabled();
			}
		}

		private void StopPlayingStoryBlock()
		{
			m_now_StoryBlack.Stop();
		}
	}

	/// <summary>
	/// Ordered by block number through CompareTo, which List.Sort uses in
	/// StoryBlockController.Sort.
	/// </summary>
	private class StoryBlock : IComparable<StoryBlock>
	{
		private int m_storyBlock;
		private List<AMTween> m_lzt_AMTween;

		public StoryBlock(int iStoryBlock)
		{
			m_storyBlock = iStoryBlock;
			m_lzt_AMTween = new List<AMTween>();
		}

		int IComparable<StoryBlock>.CompareTo(StoryBlock iOther)
		{
			return m_storyBlock.CompareTo(iOther.m_storyBlock);
		}

		public void AddCacheAMTween(AMTween iAMTween)
		{
			m_lzt_AMTween.Add(iAMTween);
		}

		/// <summary>
		/// Wakes each tween that still exists (Unity's bool check skips destroyed ones) and passes
		/// the number whose IsCount is true to AMTween; three tweens with one destroyed and one of
		/// the other two counting give a target count of 1.
		/// </summary>
		public void StartDisabled()
		{
			int _amTweenTargetCount = 0;
			foreach (AMTween _amTween in m_lzt_AMTween)
			{
				if (_amTween)
				{
					_amTween.AwakeGameObj();
					if (_amTween.IsCount())
					{
						_amTweenTargetCount++;
					}
				}
			}
			AMTween.SetTargetCount(_amTweenTargetCount);
		}

		/// <summary>
		/// Resets AMTween's shared target count, then disposes every tween that still exists.
		/// </summary>
		public void Stop()
		{
			AMTween.ResetTargetCount();

			foreach (AMTween _amTween in m_lzt_AMTween)
			{
				if (_amTween)
				{
					_amTween.Dispose();
				}
			}
		}

		public int GetStoryBlock()
		{
			return m_storyBlock;
		}
	}

	/// <summary>
	/// Pairs a loaded take asset with a tutorial text; a null asset marks an entry that only shows
	/// text.
	/// </summary>
	private class TutorialList
	{
		private TextAsset m_asset_JsonTake;
		private string m_tutorialText;

		public TutorialList(TextAsset iAsset_JsonTake, string iTutorialText)
		{
			m_asset_JsonTake = iAsset_JsonTake;
			m_tutorialText = iTutorialText;
		}

		public bool IsNullTake()
		{
			return (m_asset_JsonTake == null);
		}

		public TextAsset GetTextAsset()
		{
			return m_asset_JsonTake;
		}

		public string GetTutorialText()
		{
			return m_tutorialText;
		}
	}

	/// <summary>
	/// Holds a take's instantiated GameObjects and AudioClips keyed by ObjID.ID.
	/// </summary>
	private class CacheDictionary
	{
		private Dictionary<string, GameObject> m_storyGO;
		private Dictionary<string, AudioClip> m_storyAudio;

		public CacheDictionary()
		{
			m_storyGO = new Dictionary<string, GameObject>();
			m_storyAudio = new Dictionary<string, AudioClip>();
		}

		public Dictionary<string, GameObject> GO()
		{
			return m_storyGO;
		}

		public Dictionary<string, AudioClip> Audio()
		{
			return m_storyAudio;
		}

		/// <summary>
		/// Null values and types other than GameObject or AudioClip are ignored; Dictionary.Add
		/// throws if the key is already present.
		/// </summary>
		public void Add<T>(string iResourceKey, T iDicObj)
		{
			if (iDicObj != null)
			{
				if (iDicObj is GameObject)
				{
					m_storyGO.Add(iResourceKey, iDicObj as GameObject);
				}
				else if (iDicObj is AudioClip)
				{
					m_storyAudio.Add(iResourceKey, iDicObj as AudioClip);
				}
			}
		}

		/// <summary>
		/// Only empties the maps; the GameObjects are destroyed separately by DestroyCacheGObj.
		/// </summary>
		public void Clear()
		{
			m_storyGO.Clear();
			m_storyAudio.Clear();
		}
	}

	/// <summary>
	/// PlayerPrefs key holding the played take names as a sorted string array.
	/// </summary>
	private const string KEY_SaveStoryTakeName = "StoryTakeName";

	private AssetCreatorModule m_assetCreatorModule;
	private AssetRowModule m_assetRowModule;

	/// <summary>
	/// True for before-battle, after-battle and single stories, where a click pushes the next story
	/// block; tutorial entry points set it false, and the other entry points leave it as it was.
	/// </summary>
	private bool m_isUseClickPushStory;

	private Func<string> m_func_OnClickDialog;

	private Func<string> m_func_OnClickPlayNextTake;

	/// <summary>
	/// Set through the test-and-set in StoryPlaying and cleared only in StoryPlayOver.
	/// </summary>
	private bool m_isStoryPlaying;

	/// <summary>
	/// Set when a take's tweens finish; the next click consumes it for Partial and DynamicDialog
	/// stories.
	/// </summary>
	private bool m_isTweenListPlayOver;
	/// <summary>
	/// Loaded lazily from PlayerPrefs and kept sorted for BinarySearch.
	/// </summary>
	private List<string> m_lzt_haveBeenPlayedStoryTake;

	/// <summary>
	/// Tutorial entry now shown; m_queue_TutorialTake holds the ones still to come.
	/// </summary>
	private TutorialList m_tutorialStartTake;
	private Queue<TutorialList> m_queue_TutorialTake;

	/// <summary>
	/// Take assets still to play in a Partial story, taken from the front.
	/// </summary>
	private List<TextAsset> m_lzt_PlayJsonTake;

	/// <summary>
	/// True while a Switcher take loads; blocks further switches and makes TweenListPlayOver ignore
	/// completion.
	/// </summary>
	private bool m_isSwitching;

	/// <summary>
	/// Loaded scene and its two roots; while a story plays the story root is shown and the battle
	/// root hidden.
	/// </summary>
	private GameObject m_storySceneGobj;
	private GameObject m_root_StorySceneGobj;
	private GameObject m_root_BattleSceneGobj;

	/// <summary>
	/// True from the first asset request of a take until its loads finish; defers closing and holds
	/// back tutorial asset entries.
	/// </summary>
	private bool m_isWaitAssetLoad;
	/// <summary>
	/// Assets of the take in play; each new take replaces it with a set that keeps entries the new
	/// take reuses.
	/// </summary>
	private CacheDictionary m_cacheDic;

	private Action m_playOverCallback;

	/// <summary>
	/// Replaced for each story started through PlayStory(JSONTake); further takes in the same story
	/// add to it.
	/// </summary>
	private StoryBlockController m_storyBlockController;
	/// <summary>
	/// Supplied by SetDialogHash and edited in place before being sent to ParseTakeModule; it must
	/// be set before tutorial text entries or dynamic dialog clicks use it.
	/// </summary>
	private Hashtable m_dialogHash;

	/// <summary>
	/// Records a close requested while assets were loading.
	/// </summary>
	private bool m_isDelayPlayOverEvent;

	public override void OnDataModuleMessage(params System.Object[] iObjects)
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}

	/// <summary>
	/// Gets the asset modules and creates the material and sprite maps before signalling that
	/// initialisation is done.
	/// </summary>
	void Start()
	{
		m_assetCreatorModule = Singleton<AssetCreatorModule>.Ins;
		m_assetRowModule = Singleton<AssetRowModule>.Ins;
		storyMat = new Dictionary<string, Material>();
		storySpr = new Dictionary<string, Sprite>();
		if (InitComplete_OutCallBack != null)
		{
			InitComplete_OutCallBack();
		}
	}

	public void PlayStoryBeforeBattle(string iResource_TakeName, Action iOverStoryCallback)
	{
		m_isUseClickPushStory = true;
		m_ePlayStoryType = ePlayStoryType.Font;
		PlayStory(iResource_TakeName, iOverStoryCallback);
	}

	public void PlayStoryAfterBattle(string iResource_TakeName, Action iOverStoryCallback)
	{
		m_isUseClickPushStory = true;
		m_ePlayStoryType = ePlayStoryType.Rear;
		PlayStory(iResource_TakeName, iOverStoryCallback);
	}

	public void PlayStoryIndependently(string iResource_TakeName, Action iOverStoryCallback)
	{
		m_isUseClickPushStory = true;
		m_ePlayStoryType = ePlayStoryType.Single;
		PlayStory(iResource_TakeName, iOverStoryCallback);
	}

	/// <summary>
	/// StoryPlaying returns early if a story already runs and otherwise marks one as running; takes
	/// named NullDataOnSetting become text-only entries.
	/// </summary>
	public void PlayTeachingTakeList(List<string> iTakeList, List<string> iTalkStrList, Action iCallBack)
	{
		if (StoryPlaying())
		{
			return;
		}
		m_isUseClickPushStory = false;
		m_ePlayStoryType = ePlayStoryType.Tutorial;
		OnParseLztTakeName(iTakeList, iTalkStrList, iCallBack);
	}

	/// <summary>
	/// Not click-pushed, so StartPlayStroy starts all tweens through AMTween.StartDisabled.
	/// </summary>
	public void PlayStoryBattleTutorial(string iResource_TakeName, Action iOverStoryCallback)
	{
		m_isUseClickPushStory = false;
		m_ePlayStoryType = ePlayStoryType.BattleTutorial;
		PlayStory(iResource_TakeName, iOverStoryCallback);
	}

	/// <summary>
	/// All takes are loaded first; the first plays, and each later one plays on the click after the
	/// previous one finishes.
	/// </summary>
	public void PlayStoryPartial(List<string> iLzt_Res_TakeName, Action iOverStoryCallback)
	{
		if (StoryPlaying())
		{
			return;
		}
		m_ePlayStoryType = ePlayStoryType.Partial;
		OnParseLztTakeName(iLzt_Res_TakeName, iOverStoryCallback);
	}

	/// <summary>
	/// An empty callback is stored; each click after the tweens finish asks the function for new
	/// dialog text.
	/// </summary>
	public void PlayStoryDynamicDialog(string iResource_TakeName, Func<string> iFuncOnClickDialog)
	{
		m_ePlayStoryType = ePlayStoryType.DynamicDialog;
		m_func_OnClickDialog = iFuncOnClickDialog;
		PlayStory(iResource_TakeName, delegate{});
	}

	/// <summary>
	/// A click while no switch is pending loads the take whose name the function returns.
	/// </summary>
	public void PlayStorySwitcher(string iResource_TakeName, Func<string> iFuncOnClickPlayTakeName, Action iOverStoryCallback)
	{
		m_ePlayStoryType = ePlayStoryType.Switcher;
		m_func_OnClickPlayNextTake = iFuncOnClickPlayTakeName;
		PlayStory(iResource_TakeName, iOverStoryCallback);
	}

	private void PlayStory(string iResource_TakeName, Action iPlayOverCallback)
	{
		// Single stories always play; other kinds play only the first time their take name is
		// seen while no story plays, otherwise the callback runs at once with nothing loaded.
		if ((!m_isStoryPlaying && IsPlayStory(iResource_TakeName)) || m_ePlayStoryType == ePlayStoryType.Single)
		{
			// For a non-Single kind the flag was already false, so this only sets it; for Single
			// it is the check that refuses a second story.
			if (StoryPlaying())
			{
				return;
			}
			// The asset arrives through the asset module's callback, is deserialized and then
			// played.
			AssetLoad(iResource_TakeName, iAsset_JsonTake => {
				ParseStoryTakeAsset(iAsset_JsonTake as TextAsset, iPlayOverCallback);
			});
		}
		else if (iPlayOverCallback != null)
		{
			iPlayOverCallback();
		}
	}

	private void ParseStoryTakeAsset(TextAsset iAsset_JsonTake, Action iPlayOverAction)
	{
		PlayStory(DeserializeJson(iAsset_JsonTake), iPlayOverAction);
	}

	/// <summary>
	/// Gives the story a fresh cache and block controller, then passes InitialJsonTake as the
	/// action run once the take's assets are ready.
	/// </summary>
	private void PlayStory(JSONTake iJsonTake, Action iPlayOverCallback)
	{
		m_isTweenListPlayOver = false;
		m_playOverCallback = iPlayOverCallback;
		m_cacheDic = new CacheDictionary();
		m_storyBlockController = new StoryBlockController(false);
		ParseStoryJsonTake(iJsonTake, Singleton<ParseTakeModule>.Ins.InitialJsonTake);
	}

	/// <summary>
	/// Returns the previous flag and leaves it true: when idle the first call gets false and later
	/// calls get true until StoryPlayOver.
	/// </summary>
	private bool StoryPlaying()
	{
		bool _isStoryPlaying = m_isStoryPlaying;
		m_isStoryPlaying = true;
		return _isStoryPlaying;
	}

	/// <summary>
	/// A saved list ["a","c"] with name "b" gives a negative search result, becomes ["a","b","c"],
	/// is saved, and returns true; a second call finds index 1 and returns false unless
	/// IsReplayStory is set.
	/// </summary>
	private bool IsPlayStory(string iResource_TakeName)
	{
		if (m_lzt_haveBeenPlayedStoryTake == null)
		{
			m_lzt_haveBeenPlayedStoryTake = new List<string>(Singleton<PlayerPrefsModule>.Ins.GetStringArray(KEY_SaveStoryTakeName));
		}

		int _bSearchPos = m_lzt_haveBeenPlayedStoryTake.BinarySearch(iResource_TakeName);

		if (_bSearchPos < 0)
		{
			m_lzt_haveBeenPlayedStoryTake.Add(iResource_TakeName);
			m_lzt_haveBeenPlayedStoryTake.Sort();
			Singleton<PlayerPrefsModule>.Ins.SetStringArray(KEY_SaveStoryTakeName, m_lzt_haveBeenPlayedStoryTake.ToArray());
		}

		if(IsReplayStory)
		{
			return true;
		}

		return (_bSearchPos < 0);
	}

	/// <summary>
	/// Once every asset has loaded, the first one plays and the rest wait in m_lzt_PlayJsonTake;
	/// with an empty name list no load runs, so the callback never fires.
	/// </summary>
	private void OnParseLztTakeName(List<string> iLzt_Res_TakeName, Action iOverStoryCallback)
	{
		ParseLztTakeName(iLzt_Res_TakeName, () => {
			TextAsset _textAsset;
			if (IsExitJsonTake(out _textAsset))
			{
				ParseStoryTakeAsset(_textAsset, iOverStoryCallback);
			}
		});
	}

	/// <summary>
	/// Takes the front asset off the pending list.
	/// </summary>
	private bool IsExitJsonTake(out TextAsset iAsset_JSONTake)
	{
		if (m_lzt_PlayJsonTake.Count > 0)
		{
			iAsset_JSONTake = m_lzt_PlayJsonTake[0];
			m_lzt_PlayJsonTake.RemoveAt(0);
			return true;
		}

		iAsset_JSONTake = null;
		return false;
	}

	/// <summary>
	/// After loading, the first entry is dequeued and plays only if it carries a take asset.
	/// </summary>
	private void OnParseLztTakeName(List<string> iLzt_Res_TakeName, List<string> iLzt_TutorialTxt, Action iOverStoryCallback)
	{
		ParseLztTakeName(iLzt_Res_TakeName, iLzt_TutorialTxt, () => {
			m_tutorialStartTake = m_queue_TutorialTake.Dequeue();
			if (!m_tutorialStartTake.IsNullTake())
			{
				ParseStoryTakeAsset(m_tutorialStartTake.GetTextAsset(), iOverStoryCallback);
			}
		});
	}

	/// <summary>
	/// Removes names from the caller's list as their loads return, and finishes when the list
	/// becomes empty.
	/// </summary>
	private void ParseLztTakeName(List<string> iLzt_Res_TakeName, Action iLoadCallback)
	{
		// Sized to the input so the assets keep the order of the names.
		TextAsset[] _ary_PlayJsonTake = new TextAsset[iLzt_Res_TakeName.Count];

		for (int iCounter = iLzt_Res_TakeName.Count, i = 0; i < iCounter; i++)
		{
			string _resource_TakeName = iLzt_Res_TakeName[i];
			int _cache_Idx = i;

			AssetLoad(_resource_TakeName, iAssetObj => {
				// Remove guards against counting a name twice; with duplicate names in the list,
				// only the first Remove succeeds and the asset from the second load is dropped.
				// Each loaded asset is stored at its list position, whatever the arrival order.
				if (iLzt_Res_TakeName.Remove(_resource_TakeName))
				{
					_ary_PlayJsonTake[_cache_Idx] = iAssetObj as TextAsset;
				}

				if (iLzt_Res_TakeName.Count == 0)
				{
					OnSetLzt_PlayJsonTake(new List<TextAsset>(_ary_PlayJsonTake));
					iLoadCallback();
				}
			});
		}
	}

	/// <summary>
	/// Text-only names are removed at once and their entries filled directly; the loop steps back
	/// after RemoveAt while _txrCounter keeps counting original positions.
	/// </summary>
	private void ParseLztTakeName(List<string> iLzt_Res_TakeName, List<string> iLzt_TutorialTxt, Action iLoadCallback)
	{
		TutorialList[] _ary_PlayJsonTake = new TutorialList[iLzt_Res_TakeName.Count];

		int _txrCounter = 0;

		for (int i = 0; i < iLzt_Res_TakeName.Count; i++)
		{
			string _resource_TakeName = iLzt_Res_TakeName[i];

			// With ["A","null","B"] and texts [t0,t1,t2]: A loads into slot 0, the null name fills
			// slot 1 with t1 and is removed, and B, now at index 1, loads into slot 2 with t2.
			if (!_resource_TakeName.Equals(RPS_Const.NullDataOnSetting.ToString()))
			{
				int _cache_Idx = _txrCounter;
				AssetLoad(_resource_TakeName, iAssetObj => {
					if (iLzt_Res_TakeName.Remove(_resource_TakeName))
					{
						_ary_PlayJsonTake[_cache_Idx] = new TutorialList(iAssetObj as TextAsset, iLzt_TutorialTxt[_cache_Idx]);
					}
					if (iLzt_Res_TakeName.Count == 0)
					{
						OnSetQueue_TutorialTake(_ary_PlayJsonTake);
						iLoadCallback();
					}
				});
			}
			else
			{
				_ary_PlayJsonTake[_txrCounter] = new TutorialList(null, iLzt_TutorialTxt[_txrCounter]);
				iLzt_Res_TakeName.RemoveAt(i);
				i--;
			}

			_txrCounter++;
		}
	}

	private void OnSetQueue_TutorialTake(TutorialList[] iAry_Tutorial)
	{
		m_queue_TutorialTake = new Queue<TutorialList>(iAry_Tutorial);
	}

	private void OnSetLzt_PlayJsonTake(List<TextAsset> iLzt_Tutorial)
	{
		m_lzt_PlayJsonTake = iLzt_Tutorial;
	}

	/// <summary>
	/// Hands the request to AssetCreatorModule.Load; the callback receives the loaded object.
	/// </summary>
	private void AssetLoad(string iResource_AssetName, Action<UnityEngine.Object> iAssetObj)
	{
		m_assetCreatorModule.Load(iResource_AssetName, iAssetObj, false);
	}

	/// <summary>
	/// Order matters: a finished tween list is handled first, and for kinds other than Partial or
	/// DynamicDialog that click only clears the flag; then Switcher, Tutorial and click-pushed
	/// blocks in turn.
	/// </summary>
	public void OnStoryUIClick()
	{
		if (m_isTweenListPlayOver)
		{
			m_isTweenListPlayOver = false;
			if (m_ePlayStoryType == ePlayStoryType.Partial)
			{
				OnClickPlayNextTake();
			}
			else if (m_ePlayStoryType == ePlayStoryType.DynamicDialog)
			{
				OnDynamicDialogStoryMode(m_func_OnClickDialog());
			}
		}
		else if (!m_isSwitching && m_ePlayStoryType == ePlayStoryType.Switcher)
		{
			m_isSwitching = true;
			AMTween.Stop();
			// Tweens are stopped before the next take loads; that take reuses the current
			// controller and callback.
			AssetLoad(m_func_OnClickPlayNextTake(), iAsset_JsonTake => {
				ParseStoryJsonTake(iAsset_JsonTake as TextAsset, () => {
					m_isSwitching = false;
					PlayNextJsonTake();
				});
			});
		}
		else if (m_ePlayStoryType == ePlayStoryType.Tutorial)
		{
			// Text-only entries update the dialog when the hash holds DialogRootObj and the black
			// panel otherwise; asset entries are parsed only while no asset load is pending, and
			// an empty queue runs the play-over callback.
			if (m_queue_TutorialTake.Count > 0)
			{
				m_tutorialStartTake = m_queue_TutorialTake.Dequeue();

				if (m_tutorialStartTake.IsNullTake())
				{
					if (m_dialogHash.ContainsKey("DialogRootObj"))
					{
						OnDynamicDialogStoryMode(m_tutorialStartTake.GetTutorialText());
					}
					else
					{
						OnTutorialTxtResetting(m_tutorialStartTake.GetTutorialText());
					}
				}
				else if (!m_isWaitAssetLoad)
				{
					ParseStoryJsonTake(m_tutorialStartTake.GetTextAsset(), PlayNextJsonTake);
				}
			}
			else
			{
				ExecutePlayOverCallback();
			}
		}
		else if (IsUseClickPushStory())
		{
			OnPushStoryBlock();
		}
	}

	/// <summary>
	/// Plays the next pending take of a Partial story with the existing controller.
	/// </summary>
	private void OnClickPlayNextTake()
	{
		TextAsset _textAsset;
		if (IsExitJsonTake(out _textAsset))
		{
			ParseStoryJsonTake(_textAsset, PlayNextJsonTake);
		}
	}

	/// <summary>
	/// Only "disable" and "content" are rewritten; other keys keep their earlier values.
	/// </summary>
	private void OnDynamicDialogStoryMode(string iRestContentTxt)
	{
		m_dialogHash["disable"] = false;
		m_dialogHash["content"] = iRestContentTxt;
		Singleton<ParseTakeModule>.Ins.RestDialogMessage(m_dialogHash);
	}

	/// <summary>
	/// Zero delay and time so the black panel text shows at once.
	/// </summary>
	private void OnTutorialTxtResetting(string iRestContentTxt)
	{
		m_dialogHash["disable"] = false;
		m_dialogHash["content"] = iRestContentTxt;
		m_dialogHash["delay"] = 0f;
		m_dialogHash["time"] = 0f;
		Singleton<ParseTakeModule>.Ins.RestBlackPanelMessage(m_dialogHash);
	}

	private void PlayNextJsonTake()
	{
		Singleton<ParseTakeModule>.Ins.CreateAMTweenOnGameObj();
	}

	/// <summary>
	/// Clearing the field before the call means a second call does nothing, and a callback that
	/// stores a new one keeps it.
	/// </summary>
	private void ExecutePlayOverCallback()
	{
		if (m_playOverCallback != null)
		{
			Action _playOverCallback = m_playOverCallback;
			m_playOverCallback = null;
			_playOverCallback();
		}
	}

	/// <summary>
	/// Runs only when the story root was found; the battle root is toggled the opposite way.
	/// </summary>
	private void OpenStoryUseSceneRoot()
	{
		if (m_root_StorySceneGobj)
		{
			m_root_StorySceneGobj.SetActive(true);
			m_root_BattleSceneGobj.SetActive(false);
		}
	}

	private void CloseStoryUseSceneRoot()
	{
		if (m_root_StorySceneGobj)
		{
			m_root_StorySceneGobj.SetActive(false);
			m_root_BattleSceneGobj.SetActive(true);
		}
	}

	private void ParseStoryJsonTake(TextAsset iAsset_StoryTake, Action iExcutePlayAction)
	{
		ParseStoryJsonTake(DeserializeJson(iAsset_StoryTake), iExcutePlayAction);
	}

	/// <summary>
	/// Looks up a child path under the loaded scene object; null when it is absent.
	/// </summary>
	private GameObject FindTargeChild(string iChildName)
	{
		Transform _childTarget = m_storySceneGobj.transform.Find(iChildName);

		if (_childTarget)
		{
			return _childTarget.gameObject;
		}
		return null;
	}

	/// <summary>
	/// The take goes to ParseTakeModule first; with a scene named, the scene is loaded, its roots
	/// found, the hero objects hidden and the story root shown before the take's objects are
	/// created.
	/// </summary>
	private void ParseStoryJsonTake(JSONTake iStoryTake, Action iExcutePlayAction)
	{
		Singleton<ParseTakeModule>.Ins.SetJsonTake(iStoryTake);
		if (IsTakeNotExistScene(iStoryTake))
		{
			CreateJsonTakeNeedGObj(iStoryTake, iExcutePlayAction);
		}
		else
		{			
			Singleton<SceneModule>.Ins.LoadLevel(iStoryTake.sceneSeting.SceneName,
				iscene => {
					m_storySceneGobj = iscene;
					m_root_StorySceneGobj = FindTargeChild("scene_Story");
					m_root_BattleSceneGobj = FindTargeChild("scene_root");

					GameObject _heroSceneHome = FindTargeChild("home_hero");
					GameObject _heroSceneTeam = FindTargeChild("team_hero");
					GameObject _heroSceneRootGoddess = FindTargeChild("goddess_hero");

					if (_heroSceneHome)
					{_heroSceneHome.SetActive(false);}
					if (_heroSceneTeam)
					{_heroSceneTeam.SetActive(false);}
					if (_heroSceneRootGoddess)
					{_heroSceneRootGoddess.SetActive(false);}

					OpenStoryUseSceneRoot();
					CreateJsonTakeNeedGObj(iStoryTake, iExcutePlayAction);
				}
			);
		}
	}

	/// <summary>
	/// Deserializes the asset's text with JsonFx into a JSONTake.
	/// </summary>
	public static JSONTake DeserializeJson(TextAsset iAsset_JsonTake)
	{
		return JsonReader.Deserialize<JSONTake>(iAsset_JsonTake.ToString());
	}

	/// <summary>
	/// A null or empty scene name means the take plays without loading a scene.
	/// </summary>
	private bool IsTakeNotExistScene(JSONTake iJsonTake)
	{
		return (iJsonTake.sceneSeting.SceneName == null
			|| iJsonTake.sceneSeting.SceneName == string.Empty);
	}

	/// <summary>
	/// May rewrite each ObjID's Asset to its "_s" variant before checking that it exists, and stops
	/// at the first asset not found.
	/// </summary>
	private bool IsCheckResourcePass(JSONTake iJsonTake)
	{
		for (int iCounter = iJsonTake.ObjIDs.Length, i = 0; i < iCounter; i++)
		{
			ObjID _objIdClz = iJsonTake.ObjIDs[i];
			SetObjIdClz_forNewAssetID(_objIdClz);

			if (!IsCheckProjectAssetPass(_objIdClz.Asset))
			{
				Debug.LogError("專案內找不到資源, AssetID : " + _objIdClz.Asset);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Objects already cached under an ID move to the new cache; others are loaded; whatever is
	/// left in the old cache is destroyed. Old IDs a and b with a take listing b and c keep b, load
	/// c and destroy a.
	/// </summary>
	private void CreateJsonTakeNeedGObj(JSONTake iJsonTake, Action iExcutePlayAction)
	{
		if (IsCheckResourcePass(iJsonTake))
		{
			CacheDictionary _new_CacheDic = new CacheDictionary();

			int _idsCounter = iJsonTake.ObjIDs.Length;
			int _requestCounter = 1;

			for (int i = 0; i < _idsCounter; i++)
			{
				ObjID _objIdClz = iJsonTake.ObjIDs[i];

				// Removing reused entries from the old cache keeps DestroyCacheGObj from
				// destroying them below.
				GameObject _cacheGO = RemoveTargetFormCacheDic<GameObject>(m_cacheDic.GO(), _objIdClz.ID);
				AudioClip _cacheAudioClip = RemoveTargetFormCacheDic<AudioClip>(m_cacheDic.Audio(), _objIdClz.ID);

				if(_cacheGO || _cacheAudioClip)
				{
					_new_CacheDic.Add<GameObject>(_objIdClz.ID, _cacheGO);
					_new_CacheDic.Add<AudioClip>(_objIdClz.ID, _cacheAudioClip);

				} else {
					// Cleared again in CheckParseJsonTakeOver once every load has returned.
					m_isWaitAssetLoad = true;
					_requestCounter++;
					AssetLoad(_objIdClz.Asset,
						iCreatAssetObj => {
							// _objIdClz is declared inside the loop, so each callback stores under
							// its own ID.
							SetGameObjectToCacheDic(iCreatAssetObj, _new_CacheDic, _objIdClz.ID);

							if (--_requestCounter == 0)
							{
								CheckParseJsonTakeOver(_new_CacheDic, iExcutePlayAction);
							}
						}
					);
				}
			}

			DestroyCacheGObj();

			// The counter starts at one so a load returning synchronously cannot finish early
			// while others are still being queued; releasing that hold here finishes once every
			// load has returned, or at once when no loads were needed.
			if (--_requestCounter == 0)
			{
				CheckParseJsonTakeOver(_new_CacheDic, iExcutePlayAction);
			}
		}
		else
		{
			// A failed check ends the story at once, including the play-over callback.
			Debug.LogError("發生資源檢查未過事件，將不撥放該劇情，請洽視覺、劇情人員");
			DestroyStoryCreateObj();
		}
	}

	/// <summary>
	/// Returns the cached object and removes its key, or returns null and leaves the map as it was.
	/// </summary>
	private T RemoveTargetFormCacheDic<T>(Dictionary<string, T> iCache_Dic, string iResourceKey) where T : UnityEngine.Object
	{
		T _gCacheAsset = FindTargetFormCacheDic<T>(iCache_Dic, iResourceKey);

		if (_gCacheAsset)
		{
			iCache_Dic.Remove(iResourceKey);
		}
		return _gCacheAsset;
	}

	/// <summary>
	/// GameObjects are instantiated as inactive copies named like the source; AudioClips are stored
	/// as loaded; an ID already present keeps its first entry.
	/// </summary>
	private void SetGameObjectToCacheDic(UnityEngine.Object obj, CacheDictionary iCacheDic, string iKeyID)
	{
		if (obj is GameObject)
		{
			if (!FindTargetFormCacheDic<GameObject>(iCacheDic.GO(), iKeyID))
			{
				GameObject _gCacheAsset = Instantiate(obj) as GameObject;
				_gCacheAsset.name = obj.name;
				_gCacheAsset.SetActive(false);
				iCacheDic.Add<GameObject>(iKeyID, _gCacheAsset);
			}
		}
		else if (obj is AudioClip)
		{
			if (!FindTargetFormCacheDic<AudioClip>(iCacheDic.Audio(), iKeyID))
			{
				iCacheDic.Add<AudioClip>(iKeyID, obj as AudioClip);
			}
		}
	}

	/// <summary>
	/// Null when the key is missing.
	/// </summary>
	private T FindTargetFormCacheDic<T>(Dictionary<string, T> iCache_Dic, string iResourceKey) where T : UnityEngine.Object
	{
		T _gCacheAsset;
		if (iCache_Dic.TryGetValue(iResourceKey, out _gCacheAsset))
		{
			return _gCacheAsset;
		}

		return null;
	}

	/// <summary>
	/// Prefers an "_s" variant when one exists: "hero01" becomes "hero01_s" if that ID resolves,
	/// and names already ending in "_s" stay as they are.
	/// </summary>
	private void SetObjIdClz_forNewAssetID(ObjID iObjIdClz)
	{
		if (!iObjIdClz.Asset.EndsWith("_s"))
		{
			string _addSuffix_S = iObjIdClz.Asset + "_s";
			if (IsCheckProjectAssetPass(_addSuffix_S))
			{
				iObjIdClz.Asset = _addSuffix_S;
			}
		}
	}

	/// <summary>
	/// An asset counts as present when AssetRowModule reports any type other than None.
	/// </summary>
	private bool IsCheckProjectAssetPass(string iAsset)
	{
		AssetRowModule.eAssetType _assetType;
		m_assetRowModule.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(iAsset, out _assetType, true);

		return (_assetType != AssetRowModule.eAssetType.None);
	}

	/// <summary>
	/// The new cache is installed before the callback, so lookups through GetGO and GetAudioClip
	/// during take creation see this take's assets.
	/// </summary>
	private void CheckParseJsonTakeOver(CacheDictionary iNewCacheDic, Action iStartJsonTakeCallBack)
	{
		m_isWaitAssetLoad = false;
		m_cacheDic = iNewCacheDic;
		iStartJsonTakeCallBack();
		// A close requested during asset loading is carried out here once the take has been
		// created, for the first take as for the next ones.
		if (m_isDelayPlayOverEvent)
		{
			m_isDelayPlayOverEvent = false;
			CloseAllTeachingTakeObj();
		}
	}

	/// <summary>
	/// Only GameObjects are destroyed; AudioClips are left to the asset system.
	/// </summary>
	private void DestroyCacheGObj()
	{
		DestroyCacheGObj<GameObject>(m_cacheDic.GO());
	}

	/// <summary>
	/// Values are copied first; the map keeps its entries until Clear.
	/// </summary>
	private void DestroyCacheGObj<T>(Dictionary<string, T> iDic_CacheGOj) where T : UnityEngine.Object
	{
		if (iDic_CacheGOj.Count > 0)
		{
			List<T> _lzt_tempCacheGObj = new List<T>(iDic_CacheGOj.Values);

			for (int iCounter = _lzt_tempCacheGObj.Count, i = 0; i < iCounter; i++)
			{
				Destroy(_lzt_tempCacheGObj[i]);
			}
		}
	}

	public void SetDialogHash(Hashtable iDialogHash)
	{
		m_dialogHash = iDialogHash;
	}

	public bool IsUseClickPushStory()
	{
		return m_isUseClickPushStory;
	}

	public bool IsStoryPlaying()
	{
		return m_isStoryPlaying;
	}

	public bool IsOnTutorial()
	{
		return (m_ePlayStoryType == ePlayStoryType.Tutorial);
	}

	public bool IsNeedSaveStoryTakeName()
	{
		return (m_ePlayStoryType == ePlayStoryType.Font
			|| m_ePlayStoryType == ePlayStoryType.Rear);
	}

	/// <summary>
	/// Hidden during tutorials, when no TeachingModule exists, and for one teaching ID.
	/// </summary>
	public bool IsShowSkipBtn()
	{
		return (m_ePlayStoryType != ePlayStoryType.Tutorial
			 && m_ePlayStoryType != ePlayStoryType.BattleTutorial
			 && Singleton<TeachingModule>.isSingletonExist()
			 && Singleton<TeachingModule>.Ins.GetCurrentTeachingID() != 890000001);
	}

	/// <summary>
	/// Needs a tutorial entry to have been dequeued already.
	/// </summary>
	public string GetTutorialText()
	{
		return m_tutorialStartTake.GetTutorialText();
	}

	/// <summary>
	/// False, with go null, when the ID is missing or its object was destroyed.
	/// </summary>
	public bool GetGO(string iID, out GameObject go)
	{
		go = FindTargetFormCacheDic<GameObject>(m_cacheDic.GO(), iID);
		if (go)
		{
			return true;
		}
		return false;
	}

	public bool GetAudioClip(string iID, out AudioClip go)
	{
		go = FindTargetFormCacheDic(m_cacheDic.Audio(), iID);
		if (go)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// False, with go null, when the name is missing or its material was destroyed.
	/// </summary>
	public bool GetMat(string name, out Material go)
	{
		if( storyMat.ContainsKey(name) && storyMat.TryGetValue(name, out go) && go)
		{
			return true;
		}
		go = null;
		return false;
	}

	public bool GetSpr(string name, out Sprite go)
	{
		if( storySpr.ContainsKey(name) && storySpr.TryGetValue(name, out go) && go)
		{
			return true;
		}
		go = null;
		return false;
	}

	/// <summary>
	/// Returns the single stored font whatever name is asked for.
	/// </summary>
	public bool GetFont(string name, out Font go)
	{
		go = font;
		return font != null;
	}

	/// <summary>
	/// Loads and reads a take only for its scene name, leaving playback state untouched.
	/// </summary>
	public void GetTakeSceneName(string iResource_TakeName, Action<string> iCallBack_Resource_SceneName)
	{
		AssetLoad(iResource_TakeName, iTakeResourceObj => {
			TextAsset _textAsset = iTakeResourceObj as TextAsset;
			JSONTake _extractJSONTake = JsonReader.Deserialize<JSONTake>(_textAsset.ToString());
			iCallBack_Resource_SceneName(_extractJSONTake.sceneSeting.SceneName);
		});
	}

	/// <summary>
	/// Ignored during tutorials and while switching; other kinds end the story when no partial take
	/// is pending and otherwise wait for a click, while DynamicDialog never ends here.
	/// </summary>
	public void TweenListPlayOver()
	{
		if (m_ePlayStoryType != ePlayStoryType.Tutorial
			&& !m_isSwitching)
		{
			m_isTweenListPlayOver = true;
			if (m_ePlayStoryType != ePlayStoryType.DynamicDialog)
			{
				if (m_lzt_PlayJsonTake != null)
				{
					if (m_lzt_PlayJsonTake.Count == 0)
					{
						DestroyStoryCreateObj();
					}
				}
				else
				{
					DestroyStoryCreateObj();
				}
			}
		}
	}

	/// <summary>
	/// While assets are loading the close is only recorded, and CheckParseJsonTakeOver carries it
	/// out.
	/// </summary>
	public void CloseAllTeachingTakeObj()
	{
		if (!m_isWaitAssetLoad)
		{
			AMTween.Stop();
			DestroyStoryCreateObj();
		}
		else
		{
			m_isDelayPlayOverEvent = true;
		}
	}

	/// <summary>
	/// The scene cleanup still reads the play kind, and the callback runs last so a story started
	/// from it begins from cleared state.
	/// </summary>
	private void DestroyStoryCreateObj()
	{
		Singleton<ParseTakeModule>.Ins.OnDestroySetting();
		StoryPlayOver();
		DestroyCacheGObj();
		Clear();
		OnComeBackToSceneSetting();
		CloseStoryUseSceneRoot();
		ExecutePlayOverCallback();
	}

	private void StoryPlayOver()
	{
		m_isStoryPlaying = false;
	}

	private void Clear()
	{
		m_cacheDic.Clear();
		storyMat.Clear();
		storySpr.Clear();
	}

	/// <summary>
	/// Font, Rear, Single and Partial let SceneModule decide whether the scene is deleted;
	/// BattleTutorial always deletes it; other kinds keep it. BGM resumes except in tutorials,
	/// matching the pause in StartPlayStroy.
	/// </summary>
	private void OnComeBackToSceneSetting()
	{
		string _currenLoadSceneName = (m_storySceneGobj != null) ? m_storySceneGobj.name : string.Empty;

		switch (m_ePlayStoryType)
		{
			case ePlayStoryType.Font:
				{
					if (Singleton<SceneModule>.Ins.isDeleteFontStorySceneAsset_FontStoryToFight(_currenLoadSceneName))
					{
						Singleton<SceneModule>.Ins.DeleteSceneObj(_currenLoadSceneName);
					}
					break;
				}
			case ePlayStoryType.Rear:
				{
					if (Singleton<SceneModule>.Ins.isDeleteRearStorySceneAsset_RearStoryToHome(_currenLoadSceneName))
					{
						Singleton<SceneModule>.Ins.DeleteSceneObj(_currenLoadSceneName);
					}
					break;
				}
			case ePlayStoryType.Partial:
			case ePlayStoryType.Single:
				{
					if (Singleton<SceneModule>.Ins.isDeleteSingleStorySceneAsset_SingleStoryToHome(_currenLoadSceneName))
					{
						Singleton<SceneModule>.Ins.DeleteSceneObj(_currenLoadSceneName);
					}
					break;
				}
			case ePlayStoryType.BattleTutorial:
				{
					Singleton<SceneModule>.Ins.DeleteSceneObj(_currenLoadSceneName);
					break;
				}
		}

		if (!IsOnTutorial())
		{
			Singleton<SoundModule>.Ins.ResumeBGM();
		}
	}

	/// <summary>
	/// "story_block" may arrive as float or int; the float cast truncates, so 2.7 gives block 2.
	/// </summary>
	public void OnCacheStoryBlockSetting(Hashtable iActionTable, AMTween iAMTween)
	{
		int _storyBlackIndex;

		if (iActionTable["story_block"] is float)
		{
			_storyBlackIndex = (int)(float)iActionTable["story_block"];
		}
		else
		{
			_storyBlackIndex = (int)iActionTable["story_block"];
		}

		m_storyBlockController.OnCacheStoryBlockSetting(new StoryBlockController.DialogueType() {
			IsCloseDialogue = iAMTween.IsCloseDialogue(),
			TargetStoryBlock = _storyBlackIndex
		}, iAMTween);
	}

	/// <summary>
	/// Click-pushed stories sort their blocks and start the first one; others start every tween at
	/// once.
	/// </summary>
	public void StartPlayStroy()
	{
		if (!IsOnTutorial())
		{
			Singleton<SoundModule>.Ins.PauseBGM();
		}

		if (IsUseClickPushStory())
		{
			m_storyBlockController.Sort();
			OnPushStoryBlock();
		}
		else
		{
			AMTween.StartDisabled();
		}
	}

	private void OnPushStoryBlock()
	{
		m_storyBlockController.OnPushStoryBlock();
	}

	public void OnAutoPushStoryBlock()
	{
		m_storyBlockController.OnAutoPushStoryBlock();
	}

	/// <summary>
	/// Stops the tweens but keeps the play kind.
	/// </summary>
	public void SkipStory()
	{
		AMTween.Stop();	
	}

	/// <summary>
	/// Changes the kind so no kind-specific scene cleanup or click branch applies, then stops the
	/// tweens.
	/// </summary>
	public void BreakStory()
	{
		m_ePlayStoryType = ePlayStoryType.BreakStory;
		AMTween.Stop();
	}
}
