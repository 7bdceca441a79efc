using UnityEngine;

/// <summary>
/// 某个角色 添加 组件 表示有皮肤
/// </summary>
public class CostumeObj : MonoBehaviour
{
    /// <summary>
    /// Set on a character that has a costume.
    /// </summary>
    private Costume m_Costume;

	public void SetData (Costume iCos)
	{
	    m_Costume = iCos;
	}

    public Costume GetData()
    {
        return m_Costume;
    }

}
