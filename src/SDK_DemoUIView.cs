/*
 * A Unity test screen drawn with immediate-mode GUILayout as rows of buttons. Each button calls
 * one SDK entry point: Facebook login, friends, game requests, sharing and logout; local
 * notification scheduling and cancelling; in-app purchase setup, product lookup and purchase; and
 * device registration for push. Start builds the label style and hooks the Firebase Messaging
 * events, whose handlers append lines to a bounded text log through DebugLog. Fields such as
 * FB_ID, uuid and device_token carry results from one click to a later one, so some buttons only
 * give useful output after another button has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Messaging;

public class SDK_DemoUIView : MonoBehaviour
{
    /// <summary>
    /// Filled by the login button's callback and read by the ChangeFBIcon button; until a login has
    /// finished, that button passes string.Empty.
    /// </summary>
    string FB_ID = string.Empty;
    int _fiveSecondNotificationId = 0;        // 5秒後推播 ID
    int _tenSecondNotificationId = 0;         // 10秒後推播 ID

    /// <summary>
    /// logText is the whole log, and logMessage is what the bottom label shows. They are normally
    /// the same text, but purchase and web view buttons overwrite logMessage with a single line
    /// until the next DebugLog call copies logText back.
    /// </summary>
    private string logText = string.Empty;
    private string logMessage;
    GUIStyle fontStyle;

    /// <summary>
    /// Set only by the second and later clicks of the UUID button; the label showing uuid and
    /// device_token stays hidden while uuid is null or empty.
    /// </summary>
    private string uuid;
    private string device_token;
    /// <summary>
    /// Makes the UUID button two-step: the first click registers and sets this flag, and every
    /// later click reads the values.
    /// </summary>
    bool isGCM_Register = false;

    /// <summary>
    /// Upper bound on logText length, kept by dropping whole lines from the front.
    /// </summary>
    const int kMaxLogSize = 16382;

    void Start()
    {
        // Shared by the UUID label and the log label in OnGUI.
        fontStyle = new GUIStyle();
        fontStyle.fontSize = 18;
        fontStyle.normal.textColor = Color.black;
        
        InitializeFirebase();
    }

    void InitializeFirebase()
    {
        // Both handlers only call DebugLog and set fields, so anything delivered after these lines
        // shows up in the on-screen log.
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.Subscribe("");
        DebugLog("Firebase Messaging Initialized");
    }

    void DebugLog(string log)
    {
        // Every entry ends in a newline, so each pass of the loop finds one and drops exactly the
        // oldest line. For example, at 16390 characters with a 20-character first line including
        // its newline, one pass leaves 16370 characters and the loop stops.
        logText += log + "\n";
        while (logText.Length > kMaxLogSize)
        {
            int index = logText.IndexOf("\n");
            logText = logText.Substring(index + 1);
        }
        logMessage = logText;
    }

    /// <summary>
    /// Logs only the parts that are present: title and body when a notification payload exists, the
    /// sender when From is non-empty, the link when it is set, and each data pair indented under
    /// its own heading line.
    /// </summary>
    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        DebugLog("Received a new message");
        var notification = e.Message.Notification;
        if (notification != null)
        {
            DebugLog("title: " + notification.Title);
            DebugLog("body: " + notification.Body);
        }

        if (e.Message.From.Length > 0)
            DebugLog("from: " + e.Message.From);
        if (e.Message.Link != null)
        {
            DebugLog("link: " + e.Message.Link.ToString());
        }
        if (e.Message.Data.Count > 0)
        {
            DebugLog("data:");
            foreach (KeyValuePair<string, string> iter in e.Message.Data)
            {
                DebugLog("  " + iter.Key + ": " + iter.Value);
            }
        }
    }

    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        DebugLog("Received Registration Token: " + token.Token);
        // The Firebase token goes into deviceToken. That is a separate field from device_token,
        // which holds the value read from TeldatiaGCMManager.
        deviceToken = token.Token;
    }

    string deviceToken;

    /// <summary>
    /// GUILayout.Button returns true only during the GUI pass that handles the click, so each block
    /// runs once per click even though OnGUI runs many times. Every BeginHorizontal needs its
    /// matching EndHorizontal for the layout to build.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("1.Init_FB"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("Init_FB");
            Prime31.FacebookCombo.init();
        }
        // The callback runs after the login completes, so FB_ID changes then and not on this
        // click.
        if (GUILayout.Button("2.FB_Login"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("FB_Login");
            TeldatiaFacebook_PORPG.instance.LoginThenGetFB_ID((bool errorCode, string FBID, string FBName)=>{
                Debug.Log("FBLoginStatic : " + errorCode + ",FB_ID : " + FBID + ",FB_Name : " + FBName);
                FB_ID = FBID;
            });
        }
        if (GUILayout.Button("3.Get_FB_Friend"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("Get_FB_Friend");
            TeldatiaFacebook_PORPG.instance.GetFriendList((bool errorCode, TeldatiaFacebook_PORPG.FBFrindeInfo[] iFB_FriendList)=>{
                Debug.Log("Get_FB_FriendStatic : " + errorCode + ",FriendList : " + (System.Object)iFB_FriendList);
            });   
        }
        if (GUILayout.Button("4.showGameRequestDialog"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("showGameRequestDialog");
            // The callback decodes the result into OtherFriendList, copies each entry's id into an
            // array of the same length, and passes those ids as recipient suggestions. For
            // example, three entries give three suggested ids.
            Prime31.Facebook.instance.graphRequest("me/invitable_friends", Prime31.HTTPVerb.GET, (string errorCode, object result) => {
                OtherFriendList m_FriendList = Prime31.Json.decodeObject<OtherFriendList>(result);
                Debug.Log("m_Data : "+m_FriendList.data.Length);
                Prime31.FacebookGameRequestContent tURLActions = new Prime31.FacebookGameRequestContent();
                string[] DataArray = new string[m_FriendList.data.Length];
                for(int i=0;i<m_FriendList.data.Length;i++){
                    DataArray[i] = m_FriendList.data[i].id;
                }
                tURLActions.title = "Istitle";
                tURLActions.message = "Ismessage";
                tURLActions.recipientSuggestions.AddRange(DataArray);
                Debug.Log("showGameRequestDialog");
                Prime31.FacebookCombo.showGameRequestDialog(tURLActions);
            });
        }
        if (GUILayout.Button("5.ChangeFBIcon"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("ChangeFBIcon");
            // Uses FB_ID, so the login button must have completed first.
            TeldatiaFacebook_PORPG.instance.CreateFBPictureToGobj(FB_ID,(GameObject iGO)=>{
                Debug.Log("iGO : "+iGO.name);
            });
        }
        if (GUILayout.Button("6.Show Share Dialog"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("Show Share Dialog");
            TeldatiaFacebook_PORPG.instance.Feed("http://www.google.com", "Title_Text", "The Is Description", "http://prime31.com/assets/images/prime31logo.png",(bool ierrorCode)=>{
                Debug.Log("發文成功或失敗 : " + ierrorCode);
            });
        }
        if (GUILayout.Button("7.LoginOut"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            Debug.Log("LoginOut");
            TeldatiaFacebook_PORPG.instance.Logout();
        }

        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("1.Init_Notification"
                    , new[] { GUILayout.Width(100), GUILayout.Height(100) }))
        {
            Debug.Log("Init_Notification");
            // Scheduling waits until the settings module has loaded; the float handed to the
            // callback is ignored.
            DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings((float noNeed)=>{
                TeldatiaLocalNotification.Schdule();
            });
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // Buttons in this row take default sizes, unlike the fixed-size buttons in the other rows.
        if (GUILayout.Button("1.IAPLogin"))
        {
            Debug.Log("IAPLogin");
            IAPModule.Ins.Initialize((bool iLogin)=>{
                Debug.Log("IAPLogin : "+ iLogin);
                // Replaces the whole log shown by the bottom label with this one line.
                logMessage = "IAPLogin : " + iLogin;
            });
        }
        if (GUILayout.Button("2.GetAllProductList"))
        {
            Debug.Log("GetAllProductList");
            string[] iProductCodes = {"teldatia.gp.t12k_00045","teldatia.gp.t12k_00135","teldatia.gp.t12k_00240","teldatia.gp.t12k_00480","teldatia.gp.t12k_00750","teldatia.gp.t12k_01500","teldatia.gp.t12k_02700","teldatia.gp.t12k_05900"};
            // The callback gets a single bool for the whole list of codes.
            IAPModule.Ins.GetAllProductList(iProductCodes,(bool iProduct)=>{
                Debug.Log("iProduct : "+ iProduct);
                logMessage = "iProduct : " + iProduct;
            });
        }
        if (GUILayout.Button("3.Buy_Google"))
        {
            Debug.Log("Buy_Google");
            IAPModule.Ins.BuyProduct("teldatia.gp.t12k_00045",45,90,(bool iErrorCode,string iSignature,string iOriginalJson)=>{
                Debug.Log("iErrorCode : "+ iErrorCode+",iSignature : "+ iSignature+",iOriginalJson : "+ iOriginalJson);
                logMessage = "iErrorCode : " + iErrorCode+",iSignature : "+ iSignature+",iOriginalJson : "+ iOriginalJson;
            });
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("1.Open_WebView"
                    , new[] { GUILayout.Width(100), GUILayout.Height(100) }))
        {
            Debug.Log("Open_WebView");

            logMessage = "Open_WebView";

            // If an object with this name is found, it is activated and this object is
            // deactivated, which stops this OnGUI from drawing. If none is found, only the label
            // text changes.
            GameObject MainUI = GameObject.Find("Placard_MainUI");
            if (MainUI != null)
            {
                MainUI.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
        if (GUILayout.Button("2.Close_WebView"
                    , new[] { GUILayout.Width(100), GUILayout.Height(100) }))
        {
            Debug.Log("Close_WebView");
            logMessage = "Close_WebView";
        }

        if (GUILayout.Button("3.OpenDialogViewForAndroid"
                    , new[] { GUILayout.Width(100), GUILayout.Height(100) }))
        {
            Debug.Log("OpenDialogViewForAndroid");
        }

        GUILayout.EndHorizontal();

        GUILayout.Space(30);


        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Schedule Notification in 5s"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            TeldatiaLocalNotification.AlarmInfo iAlarmInfo = new TeldatiaLocalNotification.AlarmInfo();
            // The alarm time is five seconds after the click, and the current time is passed
            // separately as the second argument.
            iAlarmInfo.alarmDate = DateTime.Now.AddSeconds(5);
            iAlarmInfo.alarmMsg = "Schedule Notification in 5s";
            iAlarmInfo.firstLogin = false;

            TeldatiaLocalNotification.PushNotification(iAlarmInfo,DateTime.Now);
        }

        GUILayout.Space(30);

        if (GUILayout.Button("Schedule Notification in 10s"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {            
            TeldatiaLocalNotification.AlarmInfo iAlarmInfo = new TeldatiaLocalNotification.AlarmInfo();
            // Same as the five-second button except for the offset and message.
            iAlarmInfo.alarmDate = DateTime.Now.AddSeconds(10);
            iAlarmInfo.alarmMsg = "Schedule Notification in 10s";
            iAlarmInfo.firstLogin = false;
            TeldatiaLocalNotification.PushNotification(iAlarmInfo,DateTime.Now);
        }


        GUILayout.Space(30);

        if (GUILayout.Button("Cancel Local Notification"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            TeldatiaLocalNotification.CancelAllLocalNotifications();
        }

        GUILayout.Space(30);

        if (GUILayout.Button("Get UUID and DeviceToken"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            if (!isGCM_Register)
            {
                // Registration runs on the first click; the values are read only on the next
                // click, giving the manager time to fill them.
                TeldatiaGCMManager.Inst.Register();
                isGCM_Register = true;
            }
            else
            {
                uuid = TeldatiaGCMManager.Inst.udid;
                device_token = TeldatiaGCMManager.Inst.deviceToken;

                Debug.Log("推播用訊息");
                Debug.Log("UUID:" + uuid + ", Device Token:" + device_token);
            }
        }
        GUILayout.EndHorizontal();
        // Drawn after the row closes, so it takes its own line below the buttons.
        if (!string.IsNullOrEmpty(uuid))
            GUILayout.Label("UUID:" + uuid + ", DeviceToken:" + device_token, fontStyle);

        GUILayout.Space(30);

        if (GUILayout.Button("Facebook Take Picture And Post"
                    , new[] { GUILayout.Width(150), GUILayout.Height(100) }))
        {
            // Takes two callbacks: the first has no arguments, and the second gets a success flag
            // that chooses which line is logged.
            TeldatiaFacebook_PORPG.instance.TakeScreenShotAndPost("Take Picture Here", () =>
            {
                Debug.Log("可以開Loading了");
            }, (bool success) =>
            {
                if (success)
                    Debug.Log("發佈上去了");
                else
                    Debug.Log("發佈失敗了");
            });
        }

        GUILayout.Space(30);

        if (GUILayout.Button("複製推播ID"))
        {
            // Copies the Firebase token, which stays null until OnTokenReceived has run.
            UniClipboard.value = deviceToken;
        }
        GUILayout.Space(30);

        // After Start this already holds the initialization line, so the label shows from the
        // first frame on.
        if (!string.IsNullOrEmpty(logMessage))
            GUILayout.Label("訊息:" + logMessage, fontStyle);
    }
}
