/*
 * Finds the scene objects named Camera2D and Camera3D in Awake, keeps their Camera components, and
 * reports initialization complete in Start.
 */
using UnityEngine;
using System;

public sealed class CameraModule : DataModuleBase
{
    public Camera Camera2D;
    public Camera Camera3D;

    private void Awake()
    {
        Camera2D = GameObject.Find("Camera2D").GetComponent<Camera>();
        // The suffix is 0 to 99, and a later Find by the bare name misses this object.
        Camera2D.gameObject.name += "_" + UnityEngine.Random.Range(0, 100);

        Camera3D = GameObject.Find("Camera3D").GetComponent<Camera>();
        Camera3D.gameObject.name += "_" + UnityEngine.Random.Range(0, 100);
    }

	private void Start()
	{
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
	}

    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }
}
