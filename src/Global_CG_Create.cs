/*
 * Builds a character CG in two asynchronous loads through AssetCreatorModule. The first load
 * fetches the role's CG root prefab and parents it under the caller's object. The root's children
 * are then hidden except the one named for the requested CG type. Only after that does the second
 * load fetch the CG art and parent it under that visible child, so the art load starts only once
 * the root has arrived.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:CG生成
/// </summary>

public class Global_CG_Create : MonoBehaviour
{

    /// <summary>
    /// 生成cg到指定位置下，依類別 活動/覺醒/預設
    /// </summary>
    public void CreateCG(RoleMain iRoleMain, eCGType iCGType, GameObject iCGRootParent)
    {
        // Both asset ids come from the role's settings and are captured before the asynchronous
        // load starts.
        string _cgID = iRoleMain.InfoSetting.cg_assetId;
        string cg_RootID = iRoleMain.InfoSetting.cgRoot_AssetId;

        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(cg_RootID, delegate (GameObject icgRootGo)
        {
            // A null root skips the parenting, the child selection and the second load.
            if (icgRootGo != null)
            {
                Utility.AddChild(icgRootGo, iCGRootParent);
                SetCG(_cgID, GetCGObjectName(iCGType), icgRootGo);
            }
        });
    }

    /// <summary>
    /// 是否有替代CG素材
    /// </summary>
    /// <param name="iCGType"></param>
    /// <returns></returns>
    private string GetCGObjectName(eCGType iCGType)
    {
        // Starts as "Hero", so any enum value not matched below also falls back to the Hero child.
        string _cgObjectName = "Hero";
        if (iCGType == eCGType.Active)
        {
            _cgObjectName = "Active";
        }
        else if (iCGType == eCGType.Awake)
        {
            _cgObjectName = "Awake";
        }
        else if (iCGType == eCGType.Hero)
        {
            _cgObjectName = "Hero";
        }

        return _cgObjectName;
    }

    /// <summary>
    /// CG生成
    /// </summary>
    /// <param name="iCGid"></param>
    /// <param name="iCGobName"></param>
    /// <param name="icgRootGo"></param>
    private void SetCG(string iCGid, string iCGobName, GameObject icgRootGo)
    {
        //關閉所有物件
        for (int i = 0; i < icgRootGo.transform.childCount; i++)
        {
            GameObject _go = icgRootGo.transform.GetChild(i).gameObject;
            _go.SetActive(false);
        }
        //開啟指定物件
        GameObject _cgObject = icgRootGo.transform.Find(iCGobName).gameObject;
        _cgObject.SetActive(true);

        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iCGid, delegate (GameObject icgGo)
        {
            if (icgGo != null)
            {
                // The art attaches under the active variant, so it is shown together with that
                // child.
                Utility.AddChild(icgGo, _cgObject);
            }
        });
    }
}
