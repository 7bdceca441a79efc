using UnityEngine;

public class LookStoryCamera : MonoBehaviour
{
    public Transform LookTarget;
    // Use this for initialization
    void Start()
	{
	}

    // Update is called once per frame
    void Update()
	{
        // Runs every frame with world up as the up axis; LookTarget must be assigned.
        transform.LookAt(LookTarget, Vector3.up);
    }
}
