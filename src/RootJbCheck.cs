/*
 * Asks an Android Java class whether the device is rooted and returns the answer as a bool. Any
 * exception from the Java call is logged, and the method then returns false.
 */
using UnityEngine;
using System;

/// <summary>
/// 需要特殊插件，不然無法直接於package中直接偵測
/// </summary>
public class RootJbCheck
{

    public RootJbCheck()
    {

    }

    /// <summary>
    /// The result comes only from the root check, so a failed Java call also yields false here.
    /// </summary>
    public static bool check_maybe_root_jb()
    {
        return check_maybe_root();
    }

    static bool check_maybe_jailbroken()
    {
        return false;
    }

    static bool check_maybe_root()
    {
        try
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("plugin.teldatia.com.rootdetect.detectJava");
            var isDeviceRooted = javaClass.CallStatic<bool>("isDeviceRooted");

            return isDeviceRooted;
        }
        catch (Exception e)
        {
            Debug.LogError("check_maybe_root_exception:" + e.ToString());
        }
        return false;
    }
}
