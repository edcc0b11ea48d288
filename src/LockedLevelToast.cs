/*
 * Shows a "reach level N" toast for a locked feature and blocks input until Hide.
 */
using UnityEngine;
using UnityEngine.UI;
public class LockedLevelToast : MonoBehaviour
{
	public GameObject Holder;
	public Text text;
	public Text textLevel;
	public void Awake()
	{
		this.Holder.SetActive(false);
	}
	public void Show(LockedLevelInfo info)
	{
		// Running Start again rechecks the unlock; if the feature has since unlocked, the info
		// object is hidden and no toast appears, though the click sound still plays.
		info.Start();
		if (info.gameObject.activeSelf)
		{
			// Input is off while the toast shows, and Hide turns it back on.
			InputManager.SetEnabledAllInput(false, false);
			int unlockLevel = LevelUnlocksManager.GetUnlockLevel(info.feature);
			this.Holder.SetActive(true);
			this.text.text = "Reach level " + unlockLevel + " to unlock!";
			this.textLevel.text = string.Empty + GameStat.Levels;
		}
		SoundManager.Play(SoundManager.Instance.ClipClickUp);
	}
	public void Hide()
	{
		InputManager.SetEnabledAllInput(true, true);
		this.Holder.SetActive(false);
		SoundManager.Play(SoundManager.Instance.ClipClickUp);
	}
}
