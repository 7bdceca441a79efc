/*
 * Unity component for a list entry that holds its UI object array and a DrawMachine reference,
 * plus an init flag that Awake clears and SetInit sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DC_NewListContent : MonoBehaviour {
    public enum eUIs
    {
        Null = -1,

        Go_Select,
        Go_Red,

        Txt_Name,
        Txt_Time,
        Icon_root,
        Txt_Tip,

        Max,
    }


    private bool mIsInit;
    public bool IsInit
    {
        get { return mIsInit; }
    }



    public GameObject[] ContentUIs;
    public DrawMachine DrawMachine;



    public void Awake()
    {
        mIsInit = false;
    }



    public void SetInit()
    {
        mIsInit = true;
    }
}
