using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 制作等邊多角形(五角)Image，以方便制作雷達圖之類的UI
/// </summary>
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class RadarImage : Image
{
    /// <summary>
    /// Outline points in local UI units, in the order upper-left, top, upper-right, lower-right,
    /// lower-left; OnPopulateMesh depends on this order.
    /// </summary>
    Vector3[] Default_5Vertex = new Vector3[5];

    Vector3[] Role_5Vertex = new Vector3[5];

    protected override void Awake()
    {
        base.Awake();

        //左上 -49.6f, 10.5f, 0f
        Default_5Vertex[0] = new Vector3(-49.6f, 10.5f, 0f);
        //上 -0.3f, 46.5f, 0f
        Default_5Vertex[1] = new Vector3(-0.3f, 46.5f, 0f);
        //右上 49f, 10.5f, 0f
        Default_5Vertex[2] = new Vector3(49f, 10.5f, 0f);
        //右下 30.3f, -47.7f, 0f
        Default_5Vertex[3] = new Vector3(30.3f, -47.7f, 0f);
        //左下 -30.9f, -47.7f, 0f
        Default_5Vertex[4] = new Vector3(-30.9f, -47.7f, 0f);
    }

    void Update()
    {
        // Runs every frame so the mesh is rebuilt from the latest Role_5Vertex values.
        SetNativeSize();

        SetAllDirty();
    }

	/// <summary>
    /// 設定五個方向的能力值顯示
    /// </summary>
    /// <param name="iRate_Top">上方比例</param>
    /// <param name="iRate_RightUp">右上方 比例</param>
    /// <param name="iRate_LeftUp">左上方 比例</param>
    /// <param name="iRate_LeftDown">左下方 比例</param>
    /// <param name="iRate_RightDown">右下方 比例</param>
    public void Set5Value(float iRate_Top, float iRate_RightUp, float iRate_LeftUp, float iRate_LeftDown, float iRate_RightDown)
    {
        // Each rate scales a point's distance from the local origin; for example a rate of 0.5
        // moves the top point from (-0.3, 46.5) to (-0.15, 23.25).
        Role_5Vertex[0] = Default_5Vertex[0] * iRate_LeftUp;
        Role_5Vertex[1] = Default_5Vertex[1] * iRate_Top;
        Role_5Vertex[2] = Default_5Vertex[2] * iRate_RightUp;
        Role_5Vertex[3] = Default_5Vertex[3] * iRate_RightDown;
        Role_5Vertex[4] = Default_5Vertex[4] * iRate_LeftDown;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        Color32 color32 = color;

        // Drops the Image's default quad so that only the pentagon gets drawn.
        vh.Clear();

        //畫點
        vh.AddVert(Role_5Vertex[0], color32, Vector2.zero);
        vh.AddVert(Role_5Vertex[1], color32, Vector2.zero);
        vh.AddVert(Role_5Vertex[2], color32, Vector2.zero);
        vh.AddVert(Role_5Vertex[3], color32, Vector2.zero);
        vh.AddVert(Role_5Vertex[4], color32, Vector2.zero);

        //畫面
        vh.AddTriangle(0, 1, 2); //上
        // Three triangles sharing point 2 cover the whole pentagon.
        vh.AddTriangle(2, 3, 4); //保證道翻轉時，法向量方向
        vh.AddTriangle(2, 4, 0); //下3角
    }
}
