/*
 * Static debug and test switches for the client, plus two delay values that can simulate slow
 * network and asset loading. Awake on this MonoBehaviour sets the flags, and until it runs the
 * fields hold their initial values, so m_MaxDelay is 0.5 before Awake and 0 after. The screen-mode
 * properties query ScreenPushInsideDetect on each read instead of reading the fields Awake stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeldatiaDefineStatic : MonoBehaviour
{
	static bool m_isiPhoneXMode;
	static bool m_isiPadMode;
	static bool m_TeachingEditMode;
	static bool m_IconID_DebugMode;
	static bool m_UI_TextCheckMode;
	static bool m_StageArtTool;
	static bool m_global_PopFrame_Demo;
	static bool m_global_Icon_Demo;
	static bool m_isRandomNet;
	static bool m_isRandomAsset;
	static float m_delaySecNetWork;
	static float m_delaySecLoadAsset;
	
	List<string> m_RDName = new List<string>(){"dev_a","dev_b","dev_c","dev_d","dev_e"};
	/// <summary>
	/// When random mode is on, each read rolls again. Random.Range(0,3) returns 0 one time in
	/// three, and then a coin flip picks 0 or m_MaxDelay; otherwise the delay is a float between 0
	/// and m_MaxDelay. When the mode is off, the last stored value is returned.
	/// </summary>
	public static float delaySecNetWork
	{
		get
		{
			if(m_isRandomNet)
			{
				if(UnityEngine.Random.Range(0,3) == 0)
				{
					if(UnityEngine.Random.Range(0,2) == 0)
					{
						m_delaySecNetWork = 0.0f;
					}
					else
					{
						m_delaySecNetWork = m_MaxDelay;
					}
				}
				else
				{
					m_delaySecNetWork = UnityEngine.Random.Range(0.0f,m_MaxDelay);
				}
			}
			return m_delaySecNetWork;
		}
	}
	
	/// <summary>
	/// Uses the same roll as delaySecNetWork but keeps its own field, so the two delays vary
	/// independently.
	/// </summary>
	public static float delaySecLoadAsset
	{
		get
		{
			if(m_isRandomAsset)
			{
				if(UnityEngine.Random.Range(0,3) == 0)
				{
					if(UnityEngine.Random.Range(0,2) == 0)
					{
						m_delaySecLoadAsset = 0.0f;
					}
					else
					{
						m_delaySecLoadAsset = m_MaxDelay;
					}
				}
				else
				{
					m_delaySecLoadAsset = UnityEngine.Random.Range(0.0f,m_MaxDelay);
				}
			}
			return m_delaySecLoadAsset;
		}
	}
	
	public static bool IsiPhoneXMode
	{
		get{return ScreenPushInsideDetect.Is_iPhoneX_ModeDetect();}
	}
	
	public static bool IsiPadMode
	{
		get{return ScreenPushInsideDetect.Is_iPad_ModeDetect();}
	}

	/// <summary>
	/// Returns a constant false, whatever Awake sets.
	/// </summary>
	public static bool TeachingEditMode
	{
		get{return false;}
	}
	public static bool IconID_DebugMode
	{
		get{return m_IconID_DebugMode;}
	}
	public static bool UI_TextCheckMode
	{
		get{return m_UI_TextCheckMode;}
	}
	public static bool RunInTeachingMode
	{
		get{return m_RunInTeachingMode;}
	}
	public static bool StageArtTool
	{
		get{return m_StageArtTool;}
        set { m_StageArtTool = value;}
	}
	public static bool global_PopFrame_Demo
	{
		get{return m_global_PopFrame_Demo;}
	}
	public static bool global_Icon_Demo
	{
		get{return m_global_Icon_Demo;}
	}



	/// <summary>
	/// Runs once per component instance; a second instance runs it again and resets all the static
	/// flags.
	/// </summary>
	void Awake()
	{
		bool isRD = false;
		if(m_RDName.Contains(System.Environment.UserName))
		{
			isRD = true;
		}
		else
		{
			isRD = false;
		}
        isRD = false;
        m_TeachingEditMode = false;
        m_RunInTeachingMode = true;
		m_IconID_DebugMode = false;
		m_UI_TextCheckMode = false;
		
		m_isiPhoneXMode = ScreenPushInsideDetect.Is_iPhoneX_ModeDetect();
		m_isiPadMode = ScreenPushInsideDetect.Is_iPad_ModeDetect();
		// Sets the cap to zero, so even with random mode on, every rolled delay would be 0.
		m_MaxDelay = 0.0f;
		if(isRD == true)
		{
			m_isRandomNet = true;
			m_isRandomAsset = true;
			m_delaySecNetWork = UnityEngine.Random.Range(0.0f,m_MaxDelay);
			m_delaySecLoadAsset = UnityEngine.Random.Range(0.0f,m_MaxDelay);
		}else
		{
			m_isRandomNet = false;
			m_isRandomAsset = false;
			m_delaySecNetWork = 0.0f;
			m_delaySecLoadAsset = 0.0f;
		}
		
	}
	/// <summary>
	/// Awake sets this field to true; RunInTeachingMode returns it, and the login's test switch flips it.
	/// </summary>
	public static bool m_RunInTeachingMode =true;
	static float m_MaxDelay = 0.5f;
}
