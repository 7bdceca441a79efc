/*
 * All is 0, Volume 1 and Children 2, so default(CollectObjects) is All.
 */
namespace UnityEngine.AI {

	public enum CollectObjects {
		All,
		Volume,
		Children,
	}

}
