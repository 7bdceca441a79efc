/*
 * Wraps the Prime31 Facebook plugin behind one persistent singleton component that logs in, reads
 * the user's id and name, fetches and caches the friend list, shares links, sends app requests,
 * posts screenshots and logs analytics events. Each request stores its caller's callback in a
 * field, subscribes to FacebookManager events, and every completion handler removes all of that
 * request's subscriptions before calling back, so one result reaches the caller once. The friend
 * list lives in a static array that GetFriendList fills once and GetIsYourFBFriend reads
 * afterwards. A second part keeps a pool of profile-picture materials: GetFbPicMaterialDic hands
 * out materials showing a default texture and queues their ids, Update starts one download at a
 * time, and finished textures replace the default until a count limit pushes the oldest back to
 * the default.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using Prime31;
using System.Linq;
using System.Timers;




public class TeldatiaFacebook_PORPG : MonoBehaviour
{
	public class TeldatiaCursors {
		public string before;
		public string after;
	}
	
	public class TeldatiaFacebookResultsPaging {
		public TeldatiaFacebook_PORPG.TeldatiaCursors cursors;
		public string next;
		public string previous;
	}
	
	public class TeldatiaFacebookFriendSummary
	{
		public int total_count;
	}
	
	/// <summary>
	/// Holds a paged friend response as filled by Json.decode in GetNextFriends; data is merged
	/// into the first page and paging.next is followed until it is empty.
	/// </summary>
	public class TeldatiaFacebookFriendsResult
	{
		public List<FacebookFriend> data;
		public TeldatiaFacebookResultsPaging paging;
		public TeldatiaFacebookFriendSummary summary;				
	}
	
	/// <summary>
	/// Plain name and id pair copied out of FacebookFriend entries; arrays of these form the static
	/// friend cache.
	/// </summary>
	public class FBFrindeInfo
	{
		public string name = string.Empty;
		public string id = string.Empty;
	}
	#region 正式流程參數
	const string FaceBookURL ="https://graph.facebook.com/{0}/picture?height={1}&width={2}" ;
	/// <summary>
	/// Each callback field holds a single delegate, so starting a second request of the same kind
	/// before the first finishes replaces the first caller's callback.
	/// </summary>
	System.Action<bool,string ,string > m_FB_Id_Callback;
	System.Action<bool> mFeed_CallBack;
    System.Action<bool, string> mRequestTo_CallBack;
	System.Action<bool, TeldatiaFacebook_PORPG.FBFrindeInfo[]> mFriendList_CallBack;
	System.Action<bool> m_ReAuthorizeWithReadPermissions_CallBack;
	System.Action<bool> mTakeScreenshot_CallBack;
	System.Action m_CallBackAfterScreenShot;

	
	/// <summary>
	/// PNG bytes passed from TakePictureCoroutine to TakeScreenShotAndPost, which posts them.
	/// </summary>
	byte[] m_TextureToBytes;
	
	static string m_AppRequestTo_FriendList;
	static string m_AppRequestTo_iMessage;
	#endregion
	
	#region Singleton member
	static TeldatiaFacebook_PORPG m_inst = null;
	/// <summary>
	/// Lazily creates a GameObject named after the type and adds this component to it; Awake then
	/// keeps it alive across scene loads.
	/// </summary>
	public static TeldatiaFacebook_PORPG instance
	{
		get
		{
			if(m_inst == null)
			{
				m_inst = new GameObject(typeof(TeldatiaFacebook_PORPG).ToString()).AddComponent<TeldatiaFacebook_PORPG>();
			}
			return m_inst;
		}			
	}	
	#endregion
	
	#region 正式流程方法
	
	#region Facebook Initialize , Login , Logout , Get Fb id
	/// <summary>
	/// Static, so it outlives the instance; it is only replaced by a newly fetched array and never
	/// cleared, so after the first successful fetch GetFriendList returns this cache.
	/// </summary>
	static FBFrindeInfo[ ]m_FriendArr = null;
	
	
	void Awake()
	{
		// The plugin is initialised before any other method here can call it.
		FacebookCombo.init();
		Debug.Log("FacebookCombo.init");
		DontDestroyOnLoad(this);
	}
	
	public bool is_Login
	{
		get
		{
			// Logged in means the plugin holds a non-empty access token; no server check is made.
			return !string.IsNullOrEmpty(FacebookCombo.getAccessToken());
		}
		
	}
	

	public void Logout()//登出
	{
		if(is_Login)
		{
			FacebookCombo.logout();
		}
	}
	
	/// <summary>
	/// 首先Login 到fb , 然後再拿到fb 使用者id ,只有fbid 而已,使用者名稱還要等download 下來才會有 . 
	/// </summary>
	/// <param name="iFBIdCallback">(bool iLoginResult , string iFBID(userID), iName) </param>
	public void LoginThenGetFB_ID(Action<bool,string ,string > iFBIdCallback)
	{	
		// The id callback is stored in a field because the login result arrives later through
		// events, not as a return value.
		m_FB_Id_Callback = iFBIdCallback;
		
		// Handlers are added before the login call so a result the call raises reaches them.
		FacebookManager.sessionOpenedEvent += Teldatia_loginsucceedEvent;
		FacebookManager.loginFailedEvent += Teldatia_loginFailedEvent;
		string[ ]_Perssions = {"email" , "user_friends" };
		FacebookCombo.loginWithReadPermissions(_Perssions);
	}
	
	void Teldatia_loginsucceedEvent() 
	{
		// Both handlers are removed first, so a later unrelated login event cannot call the id
		// callback a second time.
		FacebookManager.sessionOpenedEvent -= Teldatia_loginsucceedEvent;
		FacebookManager.loginFailedEvent -= Teldatia_loginFailedEvent;
		
		Facebook.instance.getMe( (string error, FacebookMeResult result) =>
        {
		// A login that succeeds but cannot read the user's profile counts as a failure and the
		// session is closed, leaving is_Login false.
		if( error != null || result == null )
		{
			m_FB_Id_Callback(false ,string.Empty,string.Empty);
			Logout();
			return;
		}
		
		Debug.Log( "me Graph Request finished: " );
		Debug.Log( result );
		
		m_FB_Id_Callback(true , result.id , result.name );
		});
	}
	
	void Teldatia_loginFailedEvent(P31Error iP31Error) 
	{
		Debug.Log("iP31Error.code:"+iP31Error.code+", domain:"+iP31Error.domain+", message:"+iP31Error.message);
		FacebookManager.sessionOpenedEvent -= Teldatia_loginsucceedEvent;
		FacebookManager.loginFailedEvent -= Teldatia_loginFailedEvent;
        // On failure the error message travels in the second argument, which carries the user id
        // on success.
        m_FB_Id_Callback(false, iP31Error.message, string.Empty);
	}
	
	#endregion

	#region Create picture by given fb id和 image size ( and Archive here myself ) 
	/// <summary>
	/// Serves a picture from m_FBTextureList when the id is already cached; otherwise downloads it
	/// and caches the texture, so each id is fetched at most once per session.
	/// </summary>
	IEnumerator CreateFBPictureToGobj(string iFBID , string iHeight , string iWidth , Action<GameObject> iNewGOCallback)
	{
		Sprite m_FBSprite = null;
		
		if(m_FBTextureList.ContainsKey(iFBID) )//如果要下載的圖片已存在字典裡，就直接變成newGO
		{
			m_FBSprite = Sprite.Create(m_FBTextureList[iFBID]as Texture2D , new Rect(0.0f, 0.0f, m_FBTextureList[iFBID].width, m_FBTextureList[iFBID].height), Vector2.zero);
		}
		else
		{		
			string aUrl = string.Format(FaceBookURL , iFBID , iHeight , iWidth);
			WWW aWWW  = new WWW(aUrl);
			// The coroutine suspends here until the download finishes.
			yield return aWWW;
			if (aWWW.error == null)
			{				
				Texture2D aTex = aWWW.texture;
				if(!m_FBTextureList.ContainsKey(iFBID))//如果圖片還未存在，就會被存起來 
				{
					m_FBTextureList.Add(iFBID ,aTex);
				}
				m_FBSprite = Sprite.Create(aTex , new Rect(0.0f, 0.0f, aTex.width, aTex.height), Vector2.zero);
			}
		}
		
		// A GameObject named after the id is always handed back; if the download failed it carries
		// an Image with no sprite, so the callback still runs.
		GameObject m_NewGO = new GameObject (iFBID);

		
		if(m_FBSprite != null)
		{
			m_NewGO.AddComponent<UnityEngine.UI.Image> ();
			m_NewGO.GetComponent<UnityEngine.UI.Image>().sprite = m_FBSprite;	
			iNewGOCallback(m_NewGO);
		}	
		else
		{
			m_NewGO.AddComponent<UnityEngine.UI.Image>();
			iNewGOCallback(m_NewGO);
		}
	}
		
	/// <summary>
	/// Entries are only ever added, never evicted, unlike the material pool further down.
	/// </summary>
	Dictionary<string,Texture2D> m_FBTextureList =new Dictionary<string, Texture2D>();
	private string m_PhotoMessage = string.Empty;
	
	int m_FBPicSize_Height = 50;
	
	int m_FBPicSize_Width = 50;
	
	/// <summary>
	/// Public entry that requests a 50 by 50 picture; the two GameObject parameters of the overload
	/// are passed as null.
	/// </summary>
	public void CreateFBPictureToGobj(string iFBID ,System.Action<GameObject> iCompleteCallback)
	{
		CreateFBPictureToGobj(iFBID ,iCompleteCallback , null , null);
	}
	
	void CreateFBPictureToGobj(string iFBID ,System.Action<GameObject> iCompleteCallback , GameObject iOrgGameObject , GameObject iParentOfNewGameObject)
	{
		StartCoroutine(CreateFBPictureToGobj(iFBID ,m_FBPicSize_Height.ToString() ,m_FBPicSize_Width.ToString()
			,(GameObject iNewGO) => 
			{
					iCompleteCallback(iNewGO);
            }
		));
	}
/// <summary>
/// Same as CreateFBPictureToGobj, but passes an arbitrary caller object through to the callback
/// alongside the new GameObject.
/// </summary>
public void CreateFBPictureToGobj_withCustomObj<T>(string iFBID ,T iCustomObj ,System.Action<GameObject ,T> iCompleteCallback)
	{
		CreateFBPictureToGobj_withCustomObj<T>(iFBID ,iCustomObj ,iCompleteCallback ,null,null);
	}
	
	void CreateFBPictureToGobj_withCustomObj<T>(string iFBID ,T iCustomObj ,System.Action<GameObject ,T> iCompleteCallback , GameObject iOrgGameObject , GameObject iParentObject)
	{
		CreateFBPictureToGobj(iFBID ,
			(GameObject iNewGO) => 
			{
					iCompleteCallback(iNewGO ,iCustomObj);
		}
		);
	}
	#endregion
	#region 判斷某fbid 是否朋友
	/// <summary>
	/// 注意 , 必須使用user_friend 權限，否則無法判定
	/// </summary>
	/// <returns><c>true</c> if this instance is fbid friend... etc; otherwise, <c>false</c>.</returns>
	public bool GetIsYourFBFriend(string iFBID)
	{		
		// The login flag and user id come from UIPreferecneModule, not from the plugin token used
		// by is_Login.
		bool isFriend = false;
		if (false == Singleton<UIPreferecneModule>.Ins.FB_IsLogin) 
		{
			return isFriend;
		}
		// The player's own id counts as a friend.
		if(iFBID.Equals(Singleton<UIPreferecneModule>.Ins.FB_ID))
		{
			isFriend = true;
			return isFriend;
		}
        // Before GetFriendList has filled the cache every other id returns false; no fetch is
        // started here.
        if (null == m_FriendArr)
        {
            return isFriend;
        }
        if (m_FriendArr.Length > 0)
        {
         for (int i = 0; i < m_FriendArr.Length; ++i)
        {
            if (m_FriendArr[i].id == iFBID)
            {
                isFriend = true;
                break;
            }

        }
        }		
		return isFriend;
	}
	#endregion
	
	#region 紀錄固定事件發生
	public void TrackPurchaseEvent(string currency, double price)
	{
		//在Unity裡只適用於Android
		FacebookAndroid.logPurchaseEvent(price, currency);
	}
	public void TrackEvent(string eventName)
	{		
		// A null parameter dictionary logs the event with the name only.
		FacebookCombo.logEvent(eventName, null);
	}
	
	public void TrackEventWithParameters(string eventName, Dictionary<string, object> parameters)
	{		
		FacebookCombo.logEvent(eventName, parameters);
	}
	#endregion
	
	#region Feed
	public void Feed(string iFeedLink, string iFeedLinkCaption, string iFeedLinkDescription, string iFeedPicture, System.Action<bool> iCallBack)
	{
		// Description is cut to its first 100 characters before it is passed to the dialog.
		if(iFeedLinkDescription.Length > 100)
		{
			iFeedLinkDescription = iFeedLinkDescription.Substring(0, 100);
		}
		mFeed_CallBack = iCallBack;
		// Login failure, dialog success and dialog failure all end the request; whichever fires
		// first removes all three handlers.
		FacebookManager.loginFailedEvent += loginFailedEvent_Feed;
		FacebookManager.shareDialogSucceededEvent += dialogCompletedWithUrlEvent_Feed;
		FacebookManager.shareDialogFailedEvent += dialogFailedEvent_Feed;
		Dictionary<string, object> aParameters = new Dictionary<string, object>();
		aParameters.Add("contentURL", iFeedLink);
		aParameters.Add("title", iFeedLinkCaption);
		aParameters.Add("imageURL", iFeedPicture);
		aParameters.Add("description", iFeedLinkDescription);
		FacebookCombo.showFacebookShareDialog(aParameters);
	}
	
	/// <summary>
	/// A login failure during sharing also closes the session.
	/// </summary>
	void loginFailedEvent_Feed(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_Feed;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_Feed;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_Feed;
		Debug.Log("TeldatiaFacebook_PORPG Facebook login failed: " + error.message);
		Logout();
		mFeed_CallBack(false);
	}
	
	void dialogCompletedWithUrlEvent_Feed(string url)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_Feed;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_Feed;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_Feed;
		// A dialog that finishes still counts as a failure unless the returned string has an
		// underscore and at least six characters; "123_456" passes, "ok" fails.
		if(url.Contains("_") && url.Length >= 6)
		{
			Debug.Log("TeldatiaFacebook_PORPG dialogCompletedWithUrlEvent: " + url);
			mFeed_CallBack(true);
		}
		else
		{
			Debug.Log("TeldatiaFacebook_PORPG dialog Fail: " + url);
			mFeed_CallBack(false);
		}
	}
	
	void dialogFailedEvent_Feed(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_Feed;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_Feed;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_Feed;
		Debug.Log("TeldatiaFacebook_PORPG dialogFailedEvent: " + error.message);
		mFeed_CallBack(false);
	}
	#endregion
	
	#region AppRequestTo
	/// <summary>
	/// 一次最多邀請30位朋友
	/// </summary>
	public void AppRequestTo(string iMessage, string iFriendList, System.Action<bool, string> iCallBack)
	{
		// Message is cut to 100 characters and the comma-separated id list to its first 30 entries
		// before the dialog opens.
		if(iMessage.Length > 100)
		{
			iMessage = iMessage.Substring(0, 100);
		}
		string[] aFriendArr = iFriendList.Split(',');
		if(aFriendArr.Length > 30)
		{
			string aLimitedList = string.Empty;
			for(int i = 0 ; i < 30 ; i++)
			{
				// With 35 ids, entries 0 to 29 are joined again with commas and the remaining 5
				// are dropped.
				aLimitedList += (i == 0) ? aFriendArr[i] : "," + aFriendArr[i];
			}
			iFriendList = aLimitedList;
		}
		mRequestTo_CallBack = iCallBack;
		// Same three-event pattern as Feed, with handlers of its own so both requests can be
		// subscribed at once.
		FacebookManager.loginFailedEvent += loginFailedEvent_RequestTo;
		FacebookManager.shareDialogSucceededEvent += dialogCompletedWithUrlEvent_RequestTo;
		FacebookManager.shareDialogFailedEvent += dialogFailedEvent_RequestTo;
		Dictionary<string, object> aParameters = new Dictionary<string, object>();
		aParameters.Add("message", iMessage);
		aParameters.Add("to", iFriendList);
		FacebookCombo.showFacebookShareDialog(aParameters);
	}
	
	void loginFailedEvent_RequestTo(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_RequestTo;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_RequestTo;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_RequestTo;
		Debug.Log("TeldatiaFacebook_PORPG Facebook login failed: " + error.message);
		mRequestTo_CallBack(false, error.message);
	}
	
	/// <summary>
	/// 從回傳的 url 取出被邀請的 fb id , 以逗號分隔
	/// </summary>
	void dialogCompletedWithUrlEvent_RequestTo(string url)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_RequestTo;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_RequestTo;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_RequestTo;
		Debug.Log("TeldatiaFacebook_PORPG dialogCompletedWithUrlEvent: " + url);
		// A returned string that mentions "error" in any case, or is empty, fails with no id list.
		if(url.ToLower().Contains("error") || url == string.Empty)
		{
			mRequestTo_CallBack(false, string.Empty);
			return;
		}
		string aIdList = string.Empty;
		try
		{
			string aRest = url;
			// Finds each percent-encoded "]=" and reads the value after it up to the next "&";
			// "to%5B0%5D=111&to%5B1%5D=222" gives "111,222". Adding 3 puts aIndex on the "=", and
			// the substring starts just after it.
			int aIndex = aRest.IndexOf("%5D=") == -1 ? -1 : aRest.IndexOf("%5D=") + 3;
			while(aIndex >= 0)
			{
				aRest = aRest.Substring(aIndex + 1, aRest.Length - aIndex - 1);
				string aId = string.Empty;
				if(aRest.Contains("&"))
				{
					aId = aRest.Substring(0, aRest.IndexOf("&"));
				}
				else
				{
					aId = aRest;
				}
				aIdList += aIdList == string.Empty ? aId : "," + aId;
				aIndex = aRest.IndexOf("%5D=") == -1 ? -1 : aRest.IndexOf("%5D=") + 3;
			}
		}
		catch(InvalidCastException e)
		{
			Debug.Log("TeldatiaFacebook_PORPG Str Error: " + e.Message);
		}
		finally
		{
			// Runs whether or not parsing threw, so the caller always gets a result; finding no
			// ids counts as failure.
			if(aIdList == string.Empty)
			{
				mRequestTo_CallBack(false, string.Empty);
			}
			else
			{
				mRequestTo_CallBack(true, aIdList);
			}
		}
	}
	
	void dialogFailedEvent_RequestTo(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_RequestTo;
		FacebookManager.shareDialogSucceededEvent -= dialogCompletedWithUrlEvent_RequestTo;
		FacebookManager.shareDialogFailedEvent -= dialogFailedEvent_RequestTo;
		Debug.Log("TeldatiaFacebook_PORPG dialogFailedEvent: " + error.message);
		mRequestTo_CallBack(false, error.message);
	}
	#endregion
	
	#region GetFriendList
	
	/// <summary>
	/// Downloads the page named by paging.next, appends friends whose id is not yet in
	/// p31Results.data, then recurses on the next link; the first page's object collects all pages
	/// and GetFriendListFinished receives it.
	/// </summary>
	IEnumerator GetNextFriends(FacebookFriendsResult p31Results)
	{
		WWW friendNext = new WWW(p31Results.paging.next);		
		// Polls each frame until the request completes instead of yielding the WWW itself.
		while (!friendNext.isDone)
			yield return null;
		
		if (string.IsNullOrEmpty(friendNext.error))
		{
			TeldatiaFacebookFriendsResult results = Json.decode<TeldatiaFacebookFriendsResult>(friendNext.text);
			if (results != null)
			{
				foreach (FacebookFriend friend in results.data)
				{
					//先判斷資料結構裡面是否有這個FB朋友
					var isExit = p31Results.data.FirstOrDefault((FacebookFriend x) => x.id == friend.id);
					if (isExit == null)
					{
						//成功建立好資料結構的朋友
						p31Results.data.Add(new FacebookFriend()
						{
							id = friend.id,
							name = friend.name
						});
					}
				}
				
				if (results.paging.next != null && results.paging.next != string.Empty)
				{

					// The next link is written into the shared result object so the recursive call
					// reads it from there.
					p31Results.paging.next = results.paging.next;
					
					// Waiting on the nested coroutine keeps pages in order, and only the deepest
					// call reaches GetFriendListFinished.
					yield return StartCoroutine(GetNextFriends(p31Results));
				}
				else
					GetFriendListFinished(string.Empty, p31Results);
					
			}
			else
			GetFriendListFinished(friendNext.error, p31Results);
			
		}
		else
			GetFriendListFinished(friendNext.error, p31Results);
		
	
	}
	
	/// <summary>
	/// Replaces the static cache with the merged list and reports success; if error text is passed
	/// in, the cache is left as it was and failure is reported.
	/// </summary>
	void GetFriendListFinished(string error, FacebookFriendsResult p31Results)
	{
		if(!string.IsNullOrEmpty(error))
		{
			Debug.LogError("TeldatiaFacebook_PORPG   error fetching friends: " + error);
			mFriendList_CallBack(false ,m_FriendArr);//cache or null
			return;
		}
		// Copies only name and id, building a fresh array so the cache shares no objects with the
		// plugin result.
		FBFrindeInfo[] m_Arr = new FBFrindeInfo[p31Results.data.Count];
		for(int i = 0 ; i < m_Arr.Length ; i++ )
		{
			m_Arr[i] = new FBFrindeInfo();
			m_Arr[i].name = p31Results.data [i].name;
			m_Arr[i].id = p31Results.data[i].id;
		}
		m_FriendArr = m_Arr;
		Debug.Log("TeldatiaFacebook_PORPG success = "+p31Results);
		mFriendList_CallBack(true ,m_FriendArr);
	}
	
	/// <summary>
	/// Gets the friend list AND Cache以靜態緩存好友陣列 ,已有快取就直接回傳 .
	/// 會先重新授權一次 user_friends 才重抓好友陣列 , 有下一頁就以 GetNextFriends 續抓 .
	/// </summary>
	public void GetFriendList(System.Action<bool, TeldatiaFacebook_PORPG.FBFrindeInfo[]> iCallBack)
	{
		// When a cache exists it is returned at once, and no login, permission check or request
		// takes place.
		mFriendList_CallBack = iCallBack;
        if (m_FriendArr != null)
        {
            Debug.Log("TeldatiaFacebook_PORPG success return cache ");
            mFriendList_CallBack(true, m_FriendArr);
            return;
        }
		// Logs in first if needed; that login also requests user_friends among its read
		// permissions.
		if(false == is_Login)//沒登入就登入，with getfriend permission 
		{
			LoginThenGetFB_ID( (bool iResultLogin , string iFbid ,string iName) => 
			{
				if(iResultLogin)
				{
					GetFriendList_AlreadyLogin(iCallBack);
				}
				else
				{
					mFriendList_CallBack(false ,m_FriendArr);//cache or null
				}
			}
			);
			return ;
		}
		GetFriendList_AlreadyLogin(iCallBack);
	}
	
	void GetFriendList_AlreadyLogin(System.Action<bool , TeldatiaFacebook_PORPG.FBFrindeInfo[]> iCallBack)
	{
		mFriendList_CallBack = iCallBack;
		// Makes sure the session holds user_friends before asking for the list; on refusal the
		// caller gets false and whatever is cached, possibly null.
		ReAuthorizeWithReadPermissions(new string[]{"user_friends"} ,(bool iReult) => 
		{
			if(iReult == true)
			{
				GetFriendList_FinallyDoReallyAsk( iCallBack);
			}
			else
			{
				mFriendList_CallBack(false ,m_FriendArr);//cache or null
			}
		}
		);
	}
	
	void GetFriendList_FinallyDoReallyAsk(System.Action<bool , TeldatiaFacebook_PORPG.FBFrindeInfo[]> iCallBack)
	{
		// A login failure while the request runs is also reported through the friend-list
		// callback; the handler is removed when either path finishes.
		FacebookManager.loginFailedEvent += loginFailedEvent_GetFriendList;
		Facebook.instance.getFriends(  (error, friends) =>
		{
			FacebookManager.loginFailedEvent -= loginFailedEvent_GetFriendList;
		if (!string.IsNullOrEmpty(error))
        {
            Debug.LogError("TeldatiaFacebook_PORPG   error fetching friends: " + error);
            mFriendList_CallBack(false ,m_FriendArr);//cache or null
        }
		else if (friends == null)
        {
            // A request with no error but no result reports success with the existing cache, which
            // may be null.
            mFriendList_CallBack(true ,m_FriendArr);//cache or null
        }
		else if (friends.paging == null || string.IsNullOrEmpty(friends.paging.next))
        {

			// A single page, or one with no next link, is cached directly without GetNextFriends.
			FBFrindeInfo[] m_Arr = new FBFrindeInfo[friends.data.Count];
			for(int i = 0 ; i < m_Arr.Length ; i++ )
			{
				m_Arr[i] = new FBFrindeInfo();
				m_Arr[i].name = friends.data [i].name;
				m_Arr[i].id = friends.data[i].id;
			}
			m_FriendArr = m_Arr;
			Debug.Log("TeldatiaFacebook_PORPG success = "+friends);
			mFriendList_CallBack(true ,m_FriendArr);
        }
		else
        {
			// More pages remain, so the rest is fetched and merged asynchronously and
			// GetFriendListFinished reports the result.
			StartCoroutine(GetNextFriends(friends));  
        }
		}
		);
	}
	
	void loginFailedEvent_GetFriendList(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_GetFriendList;
        Debug.Log("TeldatiaFacebook_PORPG Facebook login failed: " + error.message);
        mFriendList_CallBack(false ,m_FriendArr);//cache or null
	}
	#endregion
	
	#region 重新授權--
	void ReAuthorizeWithReadPermissions(string[] PermissionsString ,System.Action<bool> iCallBack)
	{
        // Ends with exactly one call to this callback: false if logged out or the permission query
        // fails, true if everything is already granted, otherwise the outcome of a new login.
        m_ReAuthorizeWithReadPermissions_CallBack = iCallBack;
		if(false == is_Login)
		{
            m_ReAuthorizeWithReadPermissions_CallBack(false);
			return ;
		}
		
		// Asks the server which permissions the session holds instead of trusting local state.
		Facebook.instance.getSessionPermissionsOnServer(  (string iError ,List<string> iServerPremessionList) =>  
		{
			if(iError != null )
			{
				m_ReAuthorizeWithReadPermissions_CallBack(false);
				return; 
			}
			
			bool isNeedReAuth =false;
			// One missing permission is enough to start a new login for the whole requested list.
			for(int i =0 ;i <PermissionsString.Length ; i ++)
			{
				if(false == iServerPremessionList.Contains(PermissionsString[i] ))
				{
					isNeedReAuth = true;
					break;
				}
			}
			if(isNeedReAuth)
			{
				// The new login goes through the Android plugin with friends as default audience;
				// success arrives as preLoginSucceededEvent, failure as loginFailedEvent.
				FacebookAndroid.setDefaultAudience(FacebookSessionDefaultAudience.Friends);
				FacebookAndroid.loginWithPublishPermissions(PermissionsString);
				FacebookManager.preLoginSucceededEvent += reauthorizationSucceededEvent;
				FacebookManager.loginFailedEvent += reauthorizationFailedEvent;	
			}
			else
			{
				m_ReAuthorizeWithReadPermissions_CallBack(true);
			}
			
		}	
		
		);
	}
	
	/// <summary>
	/// Removes both reauthorization handlers before reporting, so only the first of the two events
	/// counts.
	/// </summary>
	void reauthorizationSucceededEvent()
	{
		FacebookManager.preLoginSucceededEvent -=reauthorizationSucceededEvent; 
		FacebookManager.loginFailedEvent -= reauthorizationFailedEvent;
		m_ReAuthorizeWithReadPermissions_CallBack(true);

	}
	
	void reauthorizationFailedEvent(P31Error error)
	{
		FacebookManager.preLoginSucceededEvent -=reauthorizationSucceededEvent; 
		FacebookManager.loginFailedEvent -= reauthorizationFailedEvent;
		m_ReAuthorizeWithReadPermissions_CallBack(false);
	}
	
	#endregion
	#region Facebook Take Screenshot
	/// <summary>
	/// 需要authorize：publish_actions
	/// </summary>
	public void TakeScreenShotAndPost( string iPhotoMessage , System.Action iCallBackAfterScreenShot ,System.Action<bool> iCallBack)
	{
		// Logs in first if needed, then goes through TakeScreenShotAndPost_AlreadyLogin, which
		// makes sure publish_actions is granted before capturing.
		mTakeScreenshot_CallBack = iCallBack;
		if(false == is_Login)//沒登入就登入
		{
			// The try only covers starting the login; failures reported later arrive through the
			// callback instead.
			try{
			LoginThenGetFB_ID( (bool iResultLogin , string iFbid ,string iName) => 
			{
				if(iResultLogin)
				{
					TakeScreenShotAndPost_AlreadyLogin(iPhotoMessage , iCallBackAfterScreenShot , iCallBack);
				}
				else
				{
					mTakeScreenshot_CallBack(false);
				}
			}
			);
			}catch(Exception e){
				Debug.Log("Error Msg"+e.Message);
				mTakeScreenshot_CallBack(false);
				return ;
			}
		}
		else//已登入，就做重新授權 
		{
			TakeScreenShotAndPost_AlreadyLogin(iPhotoMessage , iCallBackAfterScreenShot , iCallBack);
		}
	
	}

	void TakeScreenShotAndPost_AlreadyLogin( string iPhotoMessage , System.Action iCallBackAfterScreenShot ,System.Action<bool> iCallBack)
	{
		// The message is cut to 100 characters and all state the capture needs is stored only
		// after the permission is confirmed.
		ReAuthorizeWithReadPermissions(new string[]{"publish_actions" } , 
		(bool iReult) => 
		{
			if(iReult)
			{
				//finally do screenshot action 
				if(iPhotoMessage.Length > 100)
				{
					iPhotoMessage = iPhotoMessage.Substring(0, 100);
				}
				mTakeScreenshot_CallBack = iCallBack;
				m_CallBackAfterScreenShot = iCallBackAfterScreenShot;
				m_PhotoMessage = iPhotoMessage;
				// Started by name, so TakePictureCoroutine is found by string lookup.
				StartCoroutine("TakePictureCoroutine");
				// The after-screenshot callback runs 0.2 seconds later, after the end-of-frame
				// capture, so the caller can change the screen without the change appearing in the
				// picture.
				Invoke("Call_CallBack_AfterScreenShot" , 0.2f);
			}
			else
			{
				mTakeScreenshot_CallBack(false);
			}
			
		});
	}
	
	void Call_CallBack_AfterScreenShot()
	{
		if(m_CallBackAfterScreenShot != null)
		{
			m_CallBackAfterScreenShot();
		}
	}
	
	IEnumerator TakePictureCoroutine()
	{
		// Screen pixels can be read only after the frame has been rendered.
		yield return new WaitForEndOfFrame();
		
		// Full-screen RGB texture without mipmaps; it is destroyed once encoded, leaving only the
		// PNG bytes in memory.
		Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		
		tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0);
		tex.Apply();
		m_TextureToBytes = tex.EncodeToPNG();
		Destroy(tex);
		TakeScreenShotAndPost();
	}
	
	/// <summary>
	/// Posts the stored PNG with the stored message; a login failure during the post is reported
	/// through the screenshot callback.
	/// </summary>
	void TakeScreenShotAndPost()
	{
		// register for the events we require
		FacebookManager.loginFailedEvent += loginFailedEvent_TakeScreenShotAndPost;
		
		byte[] imgPath  = null;
		imgPath = m_TextureToBytes;
		Facebook.instance.postImage( imgPath, m_PhotoMessage , completionHandler_TakeScreenShotAndPost);
	}
	
	void loginFailedEvent_TakeScreenShotAndPost(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_TakeScreenShotAndPost;
		Debug.Log("TeldatiaFacebook_PORPG Facebook login failed: " + error.message);
		mTakeScreenshot_CallBack(false);
	}
	
	/// <summary>
	/// A null error string means success; the plugin's result object is logged.
	/// </summary>
	void completionHandler_TakeScreenShotAndPost(string error, object result)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_TakeScreenShotAndPost;
        if (error != null)
        {
            Debug.LogWarning("TeldatiaFacebook_PORPG  Post Err =" + error);
			
			mTakeScreenshot_CallBack(false);
        }
        else
        {
			Debug.LogWarning("TeldatiaFacebook_PORPG Post Success ");
			Utils.logObject(result);
			mTakeScreenshot_CallBack(true);
        }
	}
	#endregion
	#endregion
	
	#region 進階流程寫法 ：小圖檔緩衝池

	/// <summary>
	/// Default texture and shader for new pool materials; both are set once by
	/// SetFbDefaultPic_Shader_And_PicSizeFromNetWork.
	/// </summary>
	Texture2D m_FbPicDefault;
	Shader m_MaterialShader;
	/// <summary>
	/// 錯4次就放棄
	/// </summary>
	const int Const_MostDownLoadErrorCount = 4;
	
	int m_FBPicSizeFromNetWork_Height = 50;
	int m_FBPicSizeFromNetWork_Width = 50;
	Color m_ShaderColor = Color.white;
	
	/// <summary>
	/// 記憶體裡同時擁有的圖片最大限度
	/// </summary>
	int m_MostPicNumber_InMemory = 400 ;
	
	/// <summary>
	/// The waitting queue policy.
	/// </summary>
	TeldatiaFacebook_PORPG.WaittingQueuePolicy m_WaittingQueuePolicy = TeldatiaFacebook_PORPG.WaittingQueuePolicy.CurrentToBeFirst;
	
	/// <summary>
	/// One material per id, kept once created; callers keep the reference, and downloads swap its
	/// mainTexture in place, so objects already using it update.
	/// </summary>
	Dictionary<string ,Material > m_FbMaterialDic = new Dictionary<string, Material>();
	
	
	
	/// <summary>
	/// Ids waiting to download, front first; Update takes index 0.
	/// </summary>
	List<string> m_WaittingDownLoadFbidList = new List<string>();
	
	/// <summary>
	/// m_CurrentDLFbID is the id being downloaded now; m_CompleteDL_list holds downloaded ids
	/// oldest first, and its length is what the memory limit counts.
	/// </summary>
	string m_CurrentDLFbID = string.Empty;
	List<string> m_CompleteDL_list = new List<string>();
	
	/// <summary>
	/// Failed download count per id; ids at the limit are no longer queued again.
	/// </summary>
	Dictionary<string ,int> m_PicDownLoadErrorCount = new Dictionary<string, int>();
	
	
			
	
	public bool isSet_DefaultPic
	{
		get{
		return m_Init_be_Called;
		}
	}
	//因為一進入遊戲，是一連串被動的呼叫 ，所以只能在第一次遊戲時，在這裡做初始設定
	bool m_Init_be_Called = false;
	//只能夠在資料OK時來呼叫他，而且只能呼叫一次 
	public void SetFbDefaultPic_Shader_And_PicSizeFromNetWork(Texture2D iFbPicDefault , Shader iShader,int iFBPicSizeFromNetWork_Height , int iFBPicSizeFromNetWork_Width 
	 ,Color iShaderColor ,int iMostPicNumber_InMemory = 400)
	{
		// Only the first call applies; later calls log an error and change nothing.
		if(m_Init_be_Called)
		{
			Debug.LogError("TeldatiaFacebook_PORPG Can't be Called twice more , SetFbDefaultPic_Shader_And_PicSizeFromNetWork 不能被呼叫兩次以上");
			return ;
		}
		m_Init_be_Called = true;
		m_FBPicSizeFromNetWork_Height = iFBPicSizeFromNetWork_Height ;
		m_FBPicSizeFromNetWork_Width = iFBPicSizeFromNetWork_Width ;
		m_FbPicDefault = iFbPicDefault;
		m_MaterialShader = iShader;
		m_ShaderColor = iShaderColor ;
		m_MostPicNumber_InMemory = iMostPicNumber_InMemory;
		
	}
	#region good
	public Dictionary<string,Material > GetFbPicMaterialDic (string iFbIdQueue)
	{
		if( false == m_Init_be_Called)
		{
			Debug.LogError("TeldatiaFacebook_PORPG 需要先呼叫 SetFbDefaultPic_Shader_And_PicSizeFromNetWork () ");
			return m_FbMaterialDic ;
		}
		// Takes a comma-separated id list and returns the whole pool dictionary, not just the
		// requested ids.
		string[] fbIdArr = iFbIdQueue.Split(',');
		if(fbIdArr == null)
		{
			return m_FbMaterialDic;
		}
		if(fbIdArr.Length <= 0)
		{
			return m_FbMaterialDic;
		}
		int m_CurrentInserIndex = 0;
		for( int i =0 ; i< fbIdArr.Length ; i ++)
		{
			// Ids already downloading, queued or loaded are not queued twice; queued ones move up
			// to the insert point. With queue [A,B,C] and input "C,D": C moves to 0, giving
			// [C,A,B], then D goes to 1, giving [C,D,A,B].
			if ( (m_CurrentDLFbID == fbIdArr[i] )|| (m_WaittingDownLoadFbidList.Contains(fbIdArr[i])) || (m_CompleteDL_list.Contains(fbIdArr[i])) )
			{
				if(m_WaittingDownLoadFbidList.Contains(fbIdArr[i]))
				{
					m_WaittingDownLoadFbidList.Remove(fbIdArr[i]);
					m_WaittingDownLoadFbidList.Insert(m_CurrentInserIndex,fbIdArr[i]);
					m_CurrentInserIndex ++;
				}
				continue;
			}
			// An id evicted from the completed list keeps its material; only a new id gets a new
			// one showing the default texture.
			if(m_FbMaterialDic.ContainsKey(fbIdArr[i]) == false)
			{
				//新建圖片quad
				Material m_Mat = new Material(m_MaterialShader);
				m_Mat.color = m_ShaderColor;
				m_Mat.mainTexture = m_FbPicDefault;
				m_FbMaterialDic.Add(fbIdArr[i] ,m_Mat);
			}
			// CurrentToBeFirst puts this call's ids ahead of older waiting ids in input order;
			// Normal and any other value append to the end.
			switch(m_WaittingQueuePolicy)
			{
			case WaittingQueuePolicy.CurrentToBeFirst:
				m_WaittingDownLoadFbidList.Insert(m_CurrentInserIndex,fbIdArr[i]);
				m_CurrentInserIndex ++;
				break;
			case WaittingQueuePolicy.Normal:
				m_WaittingDownLoadFbidList.Add(fbIdArr[i]);
				break;
			default:
				m_WaittingDownLoadFbidList.Add(fbIdArr[i]);
				break;
			}
		}
		return m_FbMaterialDic;
	}
	
	bool m_DownLoading =false;
	#endregion
	
	void Update()
	{
		#region good
		// m_DownLoading limits downloads to one at a time; the coroutine clears it when finished,
		// letting a later frame start the next id.
		if(m_WaittingDownLoadFbidList.Count > 0 && m_DownLoading == false)
		{

			//既有機制把合理佇列，按照順序陸續執行 ，一定會符合合理佇列，和O(n^2)但是已經符合遊戲效率
			m_CurrentDLFbID = m_WaittingDownLoadFbidList[0];

			m_WaittingDownLoadFbidList.RemoveAt(0);
			StartCoroutine(GetFbPicture_Coroutine(m_CurrentDLFbID ,m_FBPicSizeFromNetWork_Height.ToString() 
				,m_FBPicSizeFromNetWork_Width.ToString()));
			
		}
		#endregion
	}
		
	
	IEnumerator GetFbPicture_Coroutine(string iFBID ,string iHeight ,string iWidth )
	{
		// Set inside the coroutine, which runs synchronously up to its first yield, so Update in
		// the next frame sees the download as busy.
		m_DownLoading = true;
		
		string aUrl = string.Format(FaceBookURL , iFBID , iHeight , iWidth);
		WWW aWWW  = new WWW(aUrl);
		yield return aWWW;
		if (aWWW.error == null)
		{
			// The texture is assigned to the material that was handed out, not returned.
			m_FbMaterialDic[iFBID].mainTexture = aWWW.texture;
			
			//超過上限時，就置換圖片為預設值 
			m_CompleteDL_list.Add(iFBID);
			// With a limit of 400, the 401st completed download sends the oldest id's material
			// back to the default and destroys its old texture, keeping at most 400 downloaded
			// textures.
			if(m_CompleteDL_list.Count > m_MostPicNumber_InMemory)
			{
				Texture aOldTex = m_FbMaterialDic[m_CompleteDL_list[0]].mainTexture;
				m_FbMaterialDic[m_CompleteDL_list[0]].mainTexture = m_FbPicDefault;
				if(aOldTex != null && aOldTex != m_FbPicDefault)
				{
					Destroy(aOldTex);
				}
				m_CompleteDL_list.RemoveAt(0);
			}
		}
		else
		{
			string key = iFBID;
			if( m_PicDownLoadErrorCount.ContainsKey(key))
			{
				m_PicDownLoadErrorCount[key]++;
			}
			else
			{
				m_PicDownLoadErrorCount.Add(key ,1);
			}
			// An id that fails four times is dropped; earlier failures add it again at the end of
			// the queue.
			if(m_PicDownLoadErrorCount[key] >= Const_MostDownLoadErrorCount)
			{
				Debug.Log("TeldatiaFacebook_PORPG 丟棄此 fb id ,置之不再下載 , Drop = "+key);
			}
			else
			{
				m_WaittingDownLoadFbidList.Add(key);
			}
		}
		// Cleared on both paths, so the id can be queued again and the next download can start.
		m_CurrentDLFbID =string.Empty;
		m_DownLoading = false;		
	}
	
	#region 使用模式列舉 
	/// <summary>
	/// CurrentToBeFirst_OthersDie has no case of its own in GetFbPicMaterialDic and falls to the
	/// default branch, which appends.
	/// </summary>
	private enum WaittingQueuePolicy
	{
		Normal ,
		/// <summary>
		/// 當前 fb 要先被下載
		/// </summary>
		CurrentToBeFirst ,
		/// <summary>
		/// 讓當前圖片，先下載吧，其他的list ,一邊緩衝一邊播放圖片，真的不行 , 其他的就刪掉沒關係 O.0
		/// </summary>
		CurrentToBeFirst_OthersDie , 
	}
	#endregion
	#region 取得Fb Id 
	/// <summary>
	/// A login failure while reading the id closes the session and reports the error message in the
	/// id argument.
	/// </summary>
	void loginFailedEvent_GetFbid(P31Error error)
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent_GetFbid;
        Debug.Log("TeldatiaFacebook_PORPG Facebook login failed: " + error.message);
		Logout();
        mGetFB_id_CallBack(false ,error.message,string.Empty);
	}
	System.Action<bool ,string,string > mGetFB_id_CallBack;
	/// <summary>
	/// 沒登入，不能呼叫此 function
	/// </summary>
	/// <param name="iCallBack">(True , fbuserid )</param>
	public void GetFbid(Action<bool ,string,string> iCallBack)
	{
		// Needs an open session; reads the user id and name without logging in, and the
		// login-failure handler is removed on each completion path.
		mGetFB_id_CallBack = iCallBack;
		FacebookManager.loginFailedEvent += loginFailedEvent_GetFbid;
		Facebook.instance.getMe( (string error, FacebookMeResult result) =>
        {
            if (error != null || result == null)
			{
				FacebookManager.loginFailedEvent -= loginFailedEvent_GetFbid;
				Debug.Log("TeldatiaFacebook_PORPG Get FB id Error = "+error);
				Logout();
				mGetFB_id_CallBack(false ,string.Empty , string.Empty);
			}
			else
			{
				FacebookManager.loginFailedEvent -= loginFailedEvent_GetFbid;
				Debug.Log("TeldatiaFacebook_PORPG FB id = "+ result.id  );
				mGetFB_id_CallBack(true ,result.id , result.name);
			}
		});
	}
	#endregion
	
	#endregion
}
