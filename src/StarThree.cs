/*
 * Shows up to three earned stars by turning the small star objects on or off from per-slot counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarThree : SubUIBase 
{
	private enum eStarThree_ObjGroup
	{
		None = -1,
		Script_StarBig1A,
		Script_StarBig2A,
		Script_StarBig3A,
		Script_Star1A,
		Script_Star2A,
		Script_Star3A,
		
		MAX,
	}
	
    public List<int> m_starCount = new List<int>() { 0, 0, 0 };

	private GameObject[] m_gameObjectList;
	private const int FullStarCount = 3;
	
	void Start()
    {

    }
	
	void Awake()
	{
		m_gameObjectList = GetGOs( this.transform, "1BigStar", "2BigStar", "3BigStar", "1Star", "2Star", "3Star" );
	}
	
	public void SetStar(List<int> iStarCount)
	{
		// The caller's list is kept here and then padded with zeros to three entries. For example,
		// [2] becomes [2,0,0] and lights only the first star.
		this.m_starCount = iStarCount;

		//當陣列為零時 代表沒有戰鬥 直接3顆黑星
        while (iStarCount.Count < 3)
        {
            iStarCount.Add(0);
        }
        m_gameObjectList[(int)eStarThree_ObjGroup.Script_Star1A].SetActive( iStarCount[0] > 0 );
        m_gameObjectList[(int)eStarThree_ObjGroup.Script_Star2A].SetActive( iStarCount[1] > 0 );
        m_gameObjectList[(int)eStarThree_ObjGroup.Script_Star3A].SetActive( iStarCount[2] > 0 );
	}
}
