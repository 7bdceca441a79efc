/*
 * Component exposing one AMTake reference, null until assigned.
 */
using UnityEngine;

public class StoryDataModule : MonoBehaviour
{
	public AMTake PlayJsonTakeName = null;
}
