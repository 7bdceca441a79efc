using UnityEngine;

public enum eHaveState{
	No = 0, //無
	Yes, //有
	HaveOpen	//有開啟
}
