/*
 * Sizes the Text's own RectTransform, and each ReFitObj, to the text's preferred size plus
 * Width_Space and Height_Space on each side. Update polls for a changed string or changed spacing
 * and calls ChangeTextSize, which records the spacing it applied so the spacing check fires once
 * per change. ResetRectTransform turns the target size into a sizeDelta according to how each rect
 * is anchored. It also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2017.02.11添加。Text計算寬度自動設置方法腳本（根據文本內容調整背景）。
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class TextWidthHeightFit : MonoBehaviour
{


    Text                m_Text = null;

    public GameObject[] ReFitObj;


    public float        Width_Space = 0;

    public float        Height_Space = 0;


    float               m_lastSet_Width_Space;

    float               m_lastSet_Height_Space;

    string              m_lastSetStr = string.Empty;

    
    void Awake()
    {
        // Cached once; RequireComponent keeps a Text on this object.
        m_Text = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        if (m_Text == null) return;

        // m_lastSetStr starts empty, so an empty Text gets no fit until its string or a spacing
        // value changes.
        if (m_lastSetStr != m_Text.text)
        {
            m_lastSetStr = m_Text.text;
            ChangeTextSize(m_Text, ReFitObj);   
        }

        // Fires when spacing differs from what ChangeTextSize last applied, so a nonzero inspector
        // value triggers a fit on the first Update.
        if (m_lastSet_Width_Space != Width_Space || m_lastSet_Height_Space != Height_Space)
        {
            ChangeTextSize(m_Text, ReFitObj);
        }
    }


    /// <summary>
    /// A parameterless entry that reuses the cached Text and ReFitObj.
    /// </summary>
    public void ChangeTextSizeForUI() { ChangeTextSize(m_Text, ReFitObj); }

    /// <summary>
    /// 通過文本對象，自動調整對象的寬高。
    /// </summary>
    /// <param name="iText">文本對象</param>
    /// <param name="iReFitObj">需要被適應縮放的物件</param>
    public void ChangeTextSize(Text iText = null , GameObject[] iReFitObj = null)
    {
        // A null text logs this and also the else-branch error below.
        if( iText == null )
        {
            Debug.LogError("需要檢測文字為空~!!");
        }

        if (iText != null)
        {
            m_lastSet_Width_Space = Width_Space;
            m_lastSet_Height_Space = Height_Space;
            // The first call resizes only the Text's rect; the second resizes it again and then
            // each ReFitObj.
            SetObjsWidthHeightFit_ByText(iText);
            SetObjsWidthHeightFit_ByText(iText, iReFitObj);
        }
        else
        {
            Debug.LogError("該物件上並沒有 TEXT 元件請檢查~!!");
        }
    }

    /// <summary>
    /// 自動根據文檔對象的寬度，適應對物件的寬高進行縮放
    /// </summary>
    /// <param name="iText">文檔對象</param>
    /// <param name="iReFitObj">需要被適應縮放的物件</param>
    private void SetObjsWidthHeightFit_ByText(Text iText, GameObject[] iReFitObj = null)
    {
        // The preferred size is read once and reused for the text and every ReFitObj.
        float resultWidth = LayoutUtility.GetPreferredWidth(iText.rectTransform);
        float resultHeight = LayoutUtility.GetPreferredHeight(iText.rectTransform);
        RectTransform TextRect = iText.gameObject.GetComponent<RectTransform>();

        if( TextRect != null )
        {
            ResetRectTransform(TextRect, new Vector2(resultWidth, resultHeight), new Vector2(Width_Space, Height_Space) );
        }
        else
        {
            Debug.LogError("文字上沒有 RectTransform~!!");
        }

        // Parses as (iReFitObj == null) == false, which is true for a non-null array.
        if (iReFitObj == null == false)
        {
            for (int i = 0; i < iReFitObj.Length; ++i)
            {
                if (iReFitObj[i] != null)
                {
                    RectTransform rect = iReFitObj[i].gameObject.GetComponent<RectTransform>();
                    
                    if ( rect != null)
                    {
                        // Copying anchors and pivot puts each object in the same anchoring case as
                        // the text, though each one subtracts its own parent's size.
                        rect.anchorMin = TextRect.anchorMin;
                        rect.anchorMax = TextRect.anchorMax;
                        rect.pivot = TextRect.pivot;

                        ResetRectTransform(rect, new Vector2(resultWidth, resultHeight), new Vector2(Width_Space, Height_Space));
                    }
                    else
                    {
                        Debug.LogError("需要縮放的物件上沒有 RectTransform~!!");
                    }
                }
            }
        }

        
    }

    /// <summary>
    /// sizeDelta is the rect size minus the parent span covered by the anchors, so that share is
    /// subtracted per axis. For example, x anchors 0.25 to 0.75 in a 400-wide parent subtract 200,
    /// so a width of 120 gives sizeDelta.x -80.
    /// </summary>
    private void ResetRectTransform(RectTransform iRectWillBeSet , Vector2 iTextWidthHeight_V2 , Vector2 iBlankSpaceV2 )
    {
        // With coinciding anchors, sizeDelta is the size itself: a preferred 100x30 with spacing
        // 10 and 5 gives 120x40.
        if (iRectWillBeSet.anchorMin == iRectWillBeSet.anchorMax)
        {
            iRectWillBeSet.sizeDelta = new Vector2(iTextWidthHeight_V2.x + iBlankSpaceV2.x*2, iTextWidthHeight_V2.y + iBlankSpaceV2.y * 2);
        }
        else
        {
            RectTransform parentRect;
            if (iRectWillBeSet.gameObject.transform.parent != null)
                parentRect = iRectWillBeSet.gameObject.transform.parent.GetComponent<RectTransform>();
            else
            {
                // Without a parent there is no span to subtract, so the rect is sized as in the
                // fixed-anchor case.
                iRectWillBeSet.sizeDelta = new Vector2(iTextWidthHeight_V2.x + iBlankSpaceV2.x * 2, iTextWidthHeight_V2.y + iBlankSpaceV2.y * 2);
                return;
            }

            // Full stretch subtracts the parent's whole width and height: a parent of 400x300 with
            // a text of 100x30 and spacing 10 and 5 gives -280x-260.
            if (iRectWillBeSet.anchorMin == Vector2.zero && iRectWillBeSet.anchorMax == Vector2.one)
            {
                iRectWillBeSet.sizeDelta = new Vector2(iTextWidthHeight_V2.x - parentRect.rect.width + iBlankSpaceV2.x * 2, iTextWidthHeight_V2.y - parentRect.rect.height + iBlankSpaceV2.y * 2);
            }
            else if(iRectWillBeSet.anchorMin.x == 0 && iRectWillBeSet.anchorMax.x == 1)
            {
                // Only x is tested here, so the height is set as if the y anchors coincided.
                iRectWillBeSet.sizeDelta = new Vector2(iTextWidthHeight_V2.x - parentRect.rect.width + iBlankSpaceV2.x * 2, iTextWidthHeight_V2.y + iBlankSpaceV2.y * 2);
            }
            else
            {
                // Any other split anchors take away the parent size in proportion to the anchor
                // span on each axis.
                iRectWillBeSet.sizeDelta = new Vector2(iTextWidthHeight_V2.x - parentRect.rect.width * (iRectWillBeSet.anchorMax.x - iRectWillBeSet.anchorMin.x) + iBlankSpaceV2.x * 2, iTextWidthHeight_V2.y - parentRect.rect.height * (iRectWillBeSet.anchorMax.y - iRectWillBeSet.anchorMin.y) + iBlankSpaceV2.y * 2);
            }
        }
    }
}
