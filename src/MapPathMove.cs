/*
 * Drags a map piece along a path with the mouse. A three-entry press history turns horizontal
 * mouse movement into a change of PositionPercent, which is clamped to a min/max range, and any
 * excess is passed to parent. Each frame SetArtValue samples two node lists at that percent: one
 * sets the local position, and the y and z of the other set shader floats on the renderers under
 * map_root. Set must run after Awake and before the first Update, because it supplies the node
 * arrays that Update reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPathMove : MonoBehaviour 
{
    public MapPathMoveManager parent;

    Vector3[] NodeData;
    Vector3[] ShaderNodeData;

    public float PositionPercent;
    public float MinPositionPercent;
    public float MaxPositionPercent = 1f;

    iTweenPath cp_ITweenPath;
    iTweenPath cp_ITweenShader;


    public Camera useCamera;
    public bool enableDrage = true;

    #region Var Methon
    public bool isLock 
    { 
        get; 
        internal set; 
    }
 
    #endregion

    /// <summary>
    /// Holds exactly three entries after Awake. Index 2 is the current frame and index 1 the frame
    /// before, and AddClickHistory drops the oldest entry to keep that size.
    /// </summary>
    List<ClickHistory> m_ClickHistory = new List<ClickHistory>();

    private class ClickHistory
    {
        public eMouseStatus mouseStatus;
        public float ClickX = -1;
    }

    void Awake()
    {
        cp_ITweenPath = this.gameObject.AddComponent<iTweenPath>();
        cp_ITweenPath.pathName = "MyPath";
        cp_ITweenShader = this.gameObject.AddComponent<iTweenPath>();
        cp_ITweenShader.pathName = "MyShader";

        m_ClickHistory = new List<ClickHistory>() { new ClickHistory() , new ClickHistory() , new ClickHistory() };
    }

    public void Set(List<Vector3> iListVec3, List<Vector3> iShader, float iPercent, float iMin, float iMax ,bool iIsLock)
    {
        MaxPositionPercent = iMax;
        MinPositionPercent = iMin;

        cp_ITweenPath.nodes = iListVec3;
        NodeData = cp_ITweenPath.nodes.ToArray();

        cp_ITweenShader.nodes = iShader;
        ShaderNodeData = cp_ITweenShader.nodes.ToArray();

        PositionPercent = iPercent;

        isLock = iIsLock;

        transform.Find("Lock").gameObject.SetActive(iIsLock);

        SetArtValue();
    }

    void AddClickHistory(ClickHistory iClickHistory)
    {
        m_ClickHistory.Add(iClickHistory);
        if (m_ClickHistory.Count > 3)
            m_ClickHistory.RemoveAt(0);
    }

    #region Update
    void Update()
    {
        if (enableDrage == false)
            return;


        SetMouseHistory();
        if (m_ClickHistory[2].mouseStatus == eMouseStatus.Dragging)
        {
            float deltaMovePosition = m_ClickHistory[2].ClickX - m_ClickHistory[1].ClickX;
            // Deltas are in screen pixels, so dragging across one full screen width moves the
            // percent by a third. On a 1920-pixel screen, a 192-pixel drag adds about 0.033.
            PositionPercent += deltaMovePosition / Screen.width / 3f;

            if (PositionPercent > MaxPositionPercent)
            {
                // Passes the amount beyond the limit before clamping: positive past the maximum,
                // negative below the minimum.
                parent.ScreenLimit_ContentRootMove(PositionPercent - MaxPositionPercent);
                PositionPercent = MaxPositionPercent;
            }
            else if (PositionPercent < MinPositionPercent)
            {
                parent.ScreenLimit_ContentRootMove(PositionPercent - MinPositionPercent);
                PositionPercent = MinPositionPercent;
            }
        }

        SetArtValue();
    }

    void SetArtValue()
    {
        transform.localPosition = iTween.PointOnPath(NodeData, PositionPercent);
        Vector3 tampShaderData = iTween.PointOnPath(ShaderNodeData, PositionPercent);

        // Locking sets _Range to 1, hides Club_Particle and disables any Animator. Unlocking only
        // sets _Range to 0.
        if (isLock)
        {
            SetAllEffect("_Range", 1);
            transform.Find("Club_Particle").gameObject.SetActive(false);

            if (this.gameObject.GetComponent<Animator>() != null)
            {
                this.gameObject.GetComponent<Animator>().enabled = false;
            }
        }
        else
        {
            SetAllEffect("_Range", 0);
        }
        // Only the y and z of the shader path point are used; its x is ignored.
        SetAllEffect("radius", tampShaderData.y);
        SetAllEffect("resolution", tampShaderData.z);
    }

    void SetAllEffect(string iVariableName, float iValue) 
    {
        // Visits only the direct children of map_root, not deeper descendants.
        Transform tampMapRoot = transform.Find("map_root").transform;

        foreach (Transform titem in tampMapRoot)
        {
            if (titem.gameObject.GetComponent<Renderer>() != null)
            {
                titem.gameObject.GetComponent<Renderer>().material.SetFloat(iVariableName, iValue);
            }
        }
    }
    #region 按鍵記錄
    void SetMouseHistory()
    {
        if (Input.GetMouseButton(0))
        {
            eMouseStatus newMouseStatus = eMouseStatus.None;

            // A new press starts only on the frame the button goes down, and only when a ray from
            // useCamera hits an object named TouchCollider. A press anywhere else leaves the
            // history unchanged. Once a press has started, holding the button keeps recording
            // Dragging with no further hit tests.
            if (m_ClickHistory[2].mouseStatus == eMouseStatus.None)
            {
                if (Input.GetMouseButtonDown(0) && IsTouchCollider())
                {
                    newMouseStatus = eMouseStatus.BeginClick;
                }
                else
                {
                    return;
                }
            }
            else
            {
                newMouseStatus = eMouseStatus.Dragging;
            }

            AddClickHistory(new ClickHistory()
            {
                mouseStatus = newMouseStatus,
                ClickX = Input.mousePosition.x,
            }
                );
        }
        else
        {
            // Releasing the button pushes None with X set to -1, so the next press has to begin
            // again with BeginClick.
            AddClickHistory(new ClickHistory()
            {
                mouseStatus = eMouseStatus.None,
                ClickX = -1,
            }
                );
        }
    }

    #endregion
    #endregion

    enum eMouseStatus
    {
        None = 0,
        BeginClick,
        Dragging
    }

    bool IsTouchCollider()
    {
        Ray ray = useCamera.ScreenPointToRay(Input.mousePosition);//生成射线
        RaycastHit[] raycastHit = Physics.RaycastAll(ray);//投射射线

        if (raycastHit != null && raycastHit.Length > 0)
        {
            foreach (RaycastHit item in raycastHit)
            {
                if (item.transform.name == "TouchCollider")
                {
                    return true;
                }
            }
        }

        return false;
    }
}
