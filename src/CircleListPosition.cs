/*
 * Moves a set of transforms sideways so each lies on a circle in the XY plane around CircleCenter,
 * keeping its own y and z. The radius is the distance from CircleCenter to LengthTarget and is
 * cached in length_z. Start measures it and, if there are objects, stores the left or right
 * placement in scrollEvent and applies it once. Scroll callbacks apply the same placement again,
 * and so does every Update while IsKeepUpdate is set.
 */
using UnityEngine;
using System;

public class CircleListPosition : MonoBehaviour
{
	//首先，变量定义：
	[Tooltip("計算距離用物件")]
	public Transform LengthTarget;
	[Tooltip("中心點")]
	public Transform CircleCenter;
	[Tooltip("需要被重新設定位置的物件")]
	public Transform[] CircleObject;


	private double length_z;
	[Tooltip("需要即時更新長度(因為動畫或其他原因，在建立後長度會變動則需要")]
	public bool NeedUpdateLengthRealTime;
	[Tooltip("是否為左邊(未勾選為右邊")]
	public bool IsLeftSide;
	/// <summary>
	/// Stays null when CircleObject is null or empty, and then Update and OnScrollViewValueChanged
	/// do nothing.
	/// </summary>
	private Action<Vector2> scrollEvent;
	public bool IsKeepUpdate;
	// Use this for initialization
	void Start ()
	{
	    RecountLength();
	    if (CircleObject != null && CircleObject.Length > 0)
	    {
            if (IsLeftSide)
            {
                scrollEvent = OnScrollViewValueChangedInLeft;
                scrollEvent.Invoke(Vector2.zero);
            }
            else
            {
                scrollEvent = OnScrollViewValueChangedInRight;
                scrollEvent.Invoke(Vector2.zero);
            }
	    }

	}

    void Update()
    {
        if (scrollEvent == null)
        {
            return;
        }

        if (!IsKeepUpdate)
        {
            return;
        }

        scrollEvent.Invoke(Vector2.zero);
    }

    /// <summary>
    /// Only x and y are used, so a z offset between the two transforms does not change the radius.
    /// </summary>
    double RecountLength()//計算圓心到物件的距離
    {
        length_z = Math.Sqrt(Math.Abs(Math.Pow((double)(LengthTarget.position.x - CircleCenter.position.x), 2) 
            + Math.Pow((double)(LengthTarget.position.y - CircleCenter.position.y), 2)));
        return length_z;
    }


    public void OnScrollViewValueChanged(Vector2 scrollVector)
    {
        if (scrollEvent == null)
        {
            return;
        }

        scrollEvent.Invoke(scrollVector);

    }
    //滑動事件(右邊
    public void OnScrollViewValueChangedInRight(Vector2 scrollVector)
	{
	    if (NeedUpdateLengthRealTime)
	    {
            RecountLength();
	    }
        
        // The scroll vector is ignored, and placement depends only on current positions. Example:
        // with radius 5 and an object 3 above the center, this side gives x = center.x + 4 and the
        // left side gives center.x - 4.
        double pow = Math.Pow(length_z, 2);
	    foreach (Transform target in CircleObject)
	    {
            
	        double length_y = Math.Pow((double)(target.transform.position.y - CircleCenter.position.y), 2);
	        // When an object is farther from the center vertically than the radius, Abs makes the
	        // root use dy² minus r² instead of a negative value.
	        double newX = (Math.Sqrt(Math.Abs(pow - length_y)) + CircleCenter.position.x);
	        target.transform.position = new Vector3((float)newX, target.transform.position.y, target.transform.position.z);

	    }

	}
    //滑動事件(左邊
    public void OnScrollViewValueChangedInLeft(Vector2 scrollVector)
	{
	    if (NeedUpdateLengthRealTime)
	    {
            RecountLength();
	    }

        double pow = Math.Pow(length_z, 2);
	    foreach (Transform target in CircleObject)
	    {
	        double length_y = Math.Pow((double)(target.transform.position.y - CircleCenter.position.y), 2);
	        double newX = (CircleCenter.position.x - Math.Sqrt(Math.Abs(pow - length_y)));

	        target.transform.position = new Vector3((float)newX, target.transform.position.y, target.transform.position.z);
	    }
	}

    [ContextMenu("重算位置右邊")]
    public void ReCountPositionRight()
    {
        RecountLength();
        OnScrollViewValueChangedInRight(Vector2.zero);
    }

    [ContextMenu("重算位置左邊")]
    public void ReCountPositionLeft()
    {
        RecountLength();
        OnScrollViewValueChangedInLeft(Vector2.zero);
    }

}
