/*
 * Spawns Inspector-assigned prefabs, chosen by index, at the position and rotation of their paired
 * target objects. AddPrefabToGoRoot also parents the copy under the target, keeping its world
 * pose, while AddPrefabToGo leaves it at the scene root.
 */
using System;
using UnityEngine;

public class BattleAddVfxObj : MonoBehaviour
{
    [Serializable]
    public class AddVfxMember
    {
        public GameObject NeedAddPrefab;
        public GameObject TargetGo;
    }

    public AddVfxMember[] AddVfxs;

    public void AddPrefabToGoRoot(int iNum)
    {
        GameObject _go = AddPrefab(iNum);
        if (_go == null) { return; }
        _go.transform.SetParent(AddVfxs[iNum].TargetGo.transform);
    }

    public void AddPrefabToGo(int iNum)
    {
        AddPrefab(iNum);
    }

    GameObject AddPrefab(int iNum)
    {
        // Logs an error and returns null if the array is missing, the index is past its end, or
        // either object of the pair is unset.
        if (AddVfxs == null || iNum >= AddVfxs.Length)
        {
            Debug.LogError("使用特殊呼叫物件但是  沒有設定路徑 請找 BattleAddVfxObj");
            return null;
        }
        if (AddVfxs[iNum].NeedAddPrefab == null || AddVfxs[iNum].TargetGo == null)
        {
            Debug.LogError("NeedAddPrefab == NULL OR TargetGo == NULL  請找 BattleAddVfxObj");
            return null;
        }
        GameObject _go = Instantiate(AddVfxs[iNum].NeedAddPrefab, AddVfxs[iNum].TargetGo.transform.position, AddVfxs[iNum].TargetGo.transform.rotation) as GameObject;
        return _go;
    }
}
