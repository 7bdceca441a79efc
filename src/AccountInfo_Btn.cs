/*
 * Mirrors the Toggle's on state onto two child objects. UpdateBtnState shows "Checkmark" and hides
 * "Background" when the toggle is on, and does the reverse when it is off. Awake must have run
 * first.
 */
using UnityEngine;

public class AccountInfo_Btn : SubUIBase
{
    private enum eAccountInfo_Btn_ObjGroup
    {
        None = -1,
        Normal,
        Pressed,
        MAX         //for counting how many enums
    }

    private GameObject[] m_gameObjectList;

    void Start()
    {

    }

    void Awake()
    {
        // The order of the names must match the enum: Normal (0) picks "Background" and Pressed
        // (1) picks "Checkmark".
        m_gameObjectList = GetGOs(this.transform, new string[] { "Background", "Checkmark" });
    }

    public void UpdateBtnState()
    { 
        bool status = this.gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn;

        m_gameObjectList[(int)eAccountInfo_Btn_ObjGroup.Normal].SetActive(!status);
        m_gameObjectList[(int)eAccountInfo_Btn_ObjGroup.Pressed].SetActive(status);
    }
}
