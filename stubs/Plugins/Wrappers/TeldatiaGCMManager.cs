// Stand-in of the maker's push-notice wrapper (device registration with the push service). This
// device has no push service: Register gives the device id and no push token.
using UnityEngine;

public class TeldatiaGCMManager : MonoBehaviour
{
	public static TeldatiaGCMManager Inst { get; private set; }

	public string udid = string.Empty;
	public string deviceToken = string.Empty;

	void Awake()
	{
		Inst = this;
	}

	public void Register()
	{
		udid = SystemInfo.deviceUniqueIdentifier;
	}
}
