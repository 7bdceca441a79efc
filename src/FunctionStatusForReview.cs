/*
 * Global on/off switches that any code can read and set, with no logic of their own. The
 * auto-properties start false.
 */
using UnityEngine;

public static class FunctionStatusForReview 
{
    public static bool isVipSystem   { set; get; }
    public static bool isStoreExchangeCode   { set; get; }
    public static bool isAssessment   { set; get; }
    public static bool isHomepageAnnouncement { set; get; }
    public static bool isVisitCodeOpen { set; get; }

    public static bool isFBShare_Open { set; get; }

    public static bool isWebView_Switch { set; get; }
    public static bool isAllWeb_Switch { set; get; }

    public static bool isAskGiveFiveStar { set; get;}
    public static bool isShowBahamutBtn { set; get; }
    

    /// <summary>
    /// These two fields start enabled, unlike the properties above.
    /// </summary>
    public static bool isUDP_log_PVE_enable = true;
    public static bool isUDP_log_notPVE_enable = true;

}
