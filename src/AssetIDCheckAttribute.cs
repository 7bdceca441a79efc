using System;
using UnityEngine;

public class AssetIDCheckAttribute : Attribute {
    public enum AssetIDType {
        _assetID,
    }

    /// <summary>
    /// 建构子
    /// </summary>
    /// <param name="IDType">指定需要輸入的AssetID 是屬於IconData 的_assetID 、MSGData 的_assetID 之類</param>
    public AssetIDCheckAttribute(AssetIDType IDType) {
        // Records which kind of asset ID the marked field must hold.
        this.IDType = IDType;

    }
    public AssetIDType IDType;

}
