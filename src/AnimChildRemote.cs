/*
 * Every frame, including in the editor, sets the color of every Image on this object and its
 * active descendants to ImageColor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AnimChildRemote : MonoBehaviour {

	
	public Color ImageColor = Color.white;

	// Update is called once per frame
	void Update () {
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach( Transform t in ts )
		{
			Image im = t.GetComponent<Image>();
			if( im != null )
			{
				im.color = ImageColor;
			}
		}
	}
}
