using UnityEngine;

/// <summary>
/// Points at the crane slot after its tip is closed, until the player presses the crane.
/// </summary>
public class SimpleTutorial : MonoBehaviour
{
	static bool pointing = false;

	public static void StartTutorial()
	{
		pointing = true;
		TutorialMisc.ShowCoverPowerup(PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE).gameObject);
	}

	void Update()
	{
		if(!pointing)
			return;

		PowerUpSlot crane = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE);
		if(PowerUpSlot.CurrentSelection == crane || MorePowerupUI.Instance.IsVisible())
		{
			pointing = false;
			TutorialMisc.HideAll();
		}
	}
}
