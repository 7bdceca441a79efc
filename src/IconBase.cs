/*
 * Gives icon views two shared helpers: showing ID and asset-name debug fields when a global debug
 * flag is on, and holding back a quality frame's highlight material until asked for.
 * SetHighligtMaterial must run on a frame before SetHighlightFrame has anything to restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconBase : UIViewBase
{
    /// <summary>高亮框框</summary>
    private Image m_img_QualityFrame;

    private UnityEngine.Material m_material_highlightFrame;

    protected void CheckAndSet_IconDebugText(string iIdText, string iIconName)
    {
        if (TeldatiaDefineStatic.IconID_DebugMode)
        {
            GetGO("Debug").SetActive(true);
            GetGO("DebugInputField").GetComponent<InputField>().text = iIdText;
            GetGO("Debug_icon").SetActive(true);
            GetGO("DebugInputField_icon").GetComponent<InputField>().text = iIconName;
        }
        else
        {
            GetGO("Debug").SetActive(false);
            GetGO("Debug_icon").SetActive(false);
        }
    }

    /// <summary>
    /// The frame object must carry an Image. Its material is stashed and cleared, so the frame
    /// draws plain until SetHighlightFrame puts it back.
    /// </summary>
    protected void SetHighligtMaterial(GameObject iFrameGO)
    {
        m_img_QualityFrame = iFrameGO.GetComponent<Image>();
        m_material_highlightFrame = m_img_QualityFrame.material;
        m_img_QualityFrame.material = null;
    }

    public void SetHighlightFrame()
    {
        if (m_img_QualityFrame)
        {
            m_img_QualityFrame.material = m_material_highlightFrame;
        }
    }
}
