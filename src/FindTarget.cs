/*
 * Hierarchy lookups that walk from a GameObject up through its parents. One returns the nearest
 * component of a type; the other builds a readable path from the nearest ancestor holding that
 * component down to the object, defaulting to Canvas.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public static class FindTarget
{
    /// <summary>自己開始往parent堆疊找，找到了 component : 中止搜尋 , 否則繼續往parent找</summary>
    public static T FromSelfToParent<T>(GameObject go) where T : Component
    {
        T FindComp = null;
        if (go == null)
        {
            return null;
        }
        FindComp = go.GetComponent<T>();
        if (FindComp != null)
        {
            return FindComp;
        }

        Transform nodetran = go.transform.parent;
        // Stops at the first ancestor that has T, or returns null after passing the scene root.
        while (nodetran != null && FindComp == null)
        {
            FindComp = nodetran.GetComponent<T>();
            nodetran = nodetran.parent;
        }
        return FindComp;
    }

    /// <summary>堆疊出至特定COMPONENT元件的路徑</summary>
    public static string StackOfPathForTargetComp<T>(GameObject iGo) where T : Component
    {
        if (iGo == null)
        {
            return string.Empty;
        }

        string structureOfPath_Canvas_Class = "{0}";
        string structureOfPath_HierarchyForChildren = "/{0}";

        T getComp = iGo.GetComponent<T>();
        if (getComp != null)
        {
            // When the object itself holds T, the result is just its name, with no prefix.
            return string.Format(structureOfPath_Canvas_Class, getComp.name);
        }
        else
        {
            StringBuilder stkPath = new StringBuilder();
            Transform nodetran = iGo.transform.parent; //取得 Go 的 Parent'
            bool isExistsTargetComp = false;

            // Each step prepends the parent's name: with a leading '/' for plain parents, and bare
            // for the one holding T. For Root(Canvas) > Panel > Button, starting at Button, this
            // gives 'Root/Panel', and the lines below turn it into 'UI Path : Root/Panel/Button'.
            while (nodetran != null && getComp == null)
            {
                isExistsTargetComp = (getComp = nodetran.GetComponent<T>()) == null ? false : true;
                stkPath.Insert(0, string.Format((isExistsTargetComp == true ? structureOfPath_Canvas_Class : structureOfPath_HierarchyForChildren), nodetran.name));
                nodetran = nodetran.parent;
            }
            stkPath.Insert(0, "UI Path : ");
            stkPath.AppendFormat(structureOfPath_HierarchyForChildren, iGo.name);
            // If the walk runs out of parents without finding T, the fixed message string is
            // returned instead of the partial path.
            return isExistsTargetComp ? stkPath.ToString() : "未找到對應的元件路徑";
        }
    }

    public static string StackOfPathForTargetComp(GameObject iGo)
    {
        return StackOfPathForTargetComp<Canvas>(iGo);
    }
}
