/*
 * Holds one CG root object per eCGType name. The enum's names, minus none/max, pick child objects
 * out of this transform. SetCGRoot then hides every root, clears the chosen root's children,
 * attaches the given object there and shows both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Battle_CGRoot : SubUIBase
{
    GameObject[] mGos;
    bool mIsInit;


    /// <summary>
    /// Keeps enum names except ones equal to "none" or "max" in any case; e.g. None, A, B, Max
    /// gives {"A", "B"}.
    /// </summary>
    private string[] EnumToStringArray<T>()
    {
        List<string> list = new List<string>();
        foreach (string s in Enum.GetNames(typeof(T)))
        {
            if (s == null)
            {
                continue;
            }

            string lowS = s.ToString().ToLower();
            if (lowS == "none" || lowS == "max")
            {
                continue;
            }
            list.Add(s.ToString());
        }
        return list.ToArray();
    }


    private void Init()
    {
        if (mIsInit)
        {
            return;
        }
        mGos = GetGOs(transform, EnumToStringArray<eCGType>());
        mIsInit = false;
    }


    public void SetCGRoot(GameObject iGo, eCGType iRootType)
    {
        Init();
        CloseAllGo();
        SetObjStatus(iRootType, true);
        // An enum's GetHashCode returns its underlying integer, so the enum value is used directly
        // as the index into mGos.
        Utility.AddChild(iGo, mGos[iRootType.GetHashCode()], false);
        mGos[iRootType.GetHashCode()].SetActive(true);
        iGo.SetActive(true);
    }


    private void CloseAllGo()
    {
        // Null entries are skipped, so a missing root is not touched.
        for (int i = 0; i < mGos.Length; i++)
        {
            GameObject go = mGos[i];
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 切换根点连接CG
    /// </summary>
    /// <param name="iRootType"></param>
    private void SetObjStatus(eCGType iRootType, bool iStatus)
    {
        if (mGos[iRootType.GetHashCode()] == null)
        {
            return;
        }
        // Only when showing, the root's existing children are hidden first, so only the object
        // SetCGRoot attaches next is left active.
        if (iStatus)
        {
            for (int i = 0; i < mGos[iRootType.GetHashCode()].transform.childCount; i++)
            {
                mGos[iRootType.GetHashCode()].transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        mGos[iRootType.GetHashCode()].SetActive(iStatus);
    }
}
