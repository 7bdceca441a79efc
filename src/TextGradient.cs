/*
 * Recolors every vertex of a UI graphic's mesh with a vertical gradient, from bottomColor at the
 * lowest vertex to topColor at the highest, scaled by OverAllAlpha. ModifyMesh makes two passes:
 * the first finds the vertical extent, and the second lerps each vertex's color by its height
 * within it.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextGradient")]
public class TextGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
    public float OverAllAlpha = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        // -1 marks a bound as unset, so the first vertex seeds both bounds.
        float bottomY = -1;
        float topY = -1;

        for (int i = 0; i < vh.currentVertCount; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            if (bottomY == -1)
            {
                bottomY = uiVertex.position.y;
            }
            if (topY == -1)
            {
                topY = uiVertex.position.y;
            }

            if (uiVertex.position.y > topY)
            {
                topY = uiVertex.position.y;
            }
            else if (uiVertex.position.y < bottomY)
            {
                bottomY = uiVertex.position.y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = 0; i < vh.currentVertCount; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            // For example, with bounds 0 and 20, a vertex at y 10 gets t = 0.5 and lands halfway
            // between the two colors.
            Color32 resultColor = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);

            // The field itself is clamped into 0..1 and written back.
            OverAllAlpha = OverAllAlpha > 1 ? 1 : OverAllAlpha;
            OverAllAlpha = OverAllAlpha < 0 ? 0 : OverAllAlpha;
            // Alpha is scaled and then truncated by the byte cast: 255 * 0.5 = 127.5 becomes 127.
            resultColor = new Color32(resultColor.r, resultColor.g, resultColor.b, (byte)((float)resultColor.a * OverAllAlpha));

            uiVertex.color = resultColor;
            vh.SetUIVertex(uiVertex, i);
        }
    }
}
