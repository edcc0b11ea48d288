/*
 * Hides its own object at Start once its feature is unlocked, so an object that stays active marks
 * the feature as locked.
 */
using UnityEngine;
public class LockedLevelInfo : MonoBehaviour
{
	public UNLOCK_FEATURES feature;
	public void Start()
	{
		if (LevelUnlocksManager.IsUnlocked(this.feature))
		{
			base.gameObject.SetActive(false);
		}
	}
}
