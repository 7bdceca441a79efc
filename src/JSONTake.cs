/// <summary>
/// 劇情時間軸(Take)匯出的JSON：使用的場景、需要載入的資源(ObjIDs)與每個物件上的動作
/// </summary>
public class JSONTake
{
    public class SceneSeting
    {
        public string SceneName;
    }

    /// <summary>
    /// 一個動作：在 go (ObjID.ID) 上，delay 秒後開始，持續 time 秒
    /// method：dialog(對話框)、blackpanel(黑幕文字)、audio(音效)，其他只顯示物件
    /// </summary>
    public class Action
    {
        /// <summary>
        /// This ID is matched against ObjID.ID to find the object that the action runs on.
        /// </summary>
        public string go;
        public string method;
        public float delay;
        public float time;
        public int story_block;
        public bool count;
        public bool close_dialogue;
        public string content;
    }

    public string takeName;
    /// <summary>
    /// The scene settings and both arrays start filled (the arrays empty), so a new take is never
    /// null in them.
    /// </summary>
    public SceneSeting sceneSeting = new SceneSeting();
    public ObjID[] ObjIDs = new ObjID[0];
    public Action[] actions = new Action[0];
}
