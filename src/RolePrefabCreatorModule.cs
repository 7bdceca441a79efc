/*
 * Creates role models through AssetCreatorModule and attaches a star-rating effect prefab to an
 * existing model. The effect is attached under the model's child named "Main_Root". Model creation
 * and effect attachment are separate calls, and the effect is parented only when its own
 * asynchronous load completes.
 */
using UnityEngine;
using System;

public sealed class RolePrefabCreatorModule : DataModuleBase
{
    public static RolePrefabCreatorModule Ins { get { return Singleton<RolePrefabCreatorModule>.Ins; } }
    private Action<GameObject> m_OutCompleteCallback;
    #region Override 或 ModuleManager規定的function
    private void Start()
    {
        if (InitComplete_OutCallBack != null)
            InitComplete_OutCallBack();
    }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
        
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }
    #endregion

    public void Create3DModel(string iAssetID, Action<GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iAssetID, iCompleteCallback, iIsNullObjExcuteCallBack);
    }
    /// <summary>
    /// Unlike the first overload, this one checks the callback for null before invoking it.
    /// </summary>
    public void Create3DModel(string iAssetID, int iStarNum, Action<GameObject> iCompleteCallback, bool iIsNullObjExcuteCallBack = false)
    {
        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(iAssetID, (UnityEngine.GameObject iPure3DModel) =>
            {
                if (iCompleteCallback != null)
                    iCompleteCallback(iPure3DModel);
            }, iIsNullObjExcuteCallBack);
    }

    #region Set3DModel
    public void Set3DModel_StarEffect(GameObject iPure3DModel, int iStarNum)
    {
        string tmpEffetctAssetID = string.Empty;
        // Star counts 0 to 3 attach nothing, and 4 to 6 map to their own effect ID. Any other
        // value, negatives and 7 or more included, logs an error and falls back to the level 6
        // effect.
        switch (iStarNum)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                return;
            case 4:
                tmpEffetctAssetID = "Quality_Level4";
                break;
            case 5:
                tmpEffetctAssetID = "Quality_Level5";
                break;
            case 6:
                tmpEffetctAssetID = "Quality_Level6";
                break;
            default:
                UnityEngine.Debug.LogError("未定義：角色星等對應的特效資源ID");
                tmpEffetctAssetID = "Quality_Level6";
                break;
        }

        // The root is checked before loading, so a model without it never triggers an effect load.
        string _starEffectRoot = "Main_Root";
        if (iPure3DModel.transform.Find(_starEffectRoot) == null)
        {
            UnityEngine.Debug.LogError("角色模型底下，星等對應的特效資源要掛的Root不存在");
            return;
        }

        Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab(tmpEffetctAssetID, (GameObject iEffect) =>
        {

            // The root is looked up again when the load completes, because the effect arrives
            // later through the callback.
            Utility.AddChild_OnlyMe(iEffect, iPure3DModel.transform.Find(_starEffectRoot).gameObject);
        });
    }
    #endregion
}
