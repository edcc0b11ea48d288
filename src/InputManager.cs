using UnityEngine;

/// <summary>
/// Which groups of input the player may use now. The tutorial opens them one at a time.
/// </summary>
public class InputManager
{
	public static bool enableBoard = false;
	public static bool enablePowerUp = false;
	public static bool enableParkingDeck = false;
	public static bool enableNormalDeck = false;
	public static bool enableUndo = false;

	/// <summary>
	/// Sets every group at once; includeHud also sets the HUD's options button.
	/// </summary>
	public static void SetEnabledAllInput(bool enable, bool includeHud = false)
	{
		enableBoard = enable;
		enablePowerUp = enable;
		enableParkingDeck = enable;
		enableNormalDeck = enable;
		enableUndo = enable;

		if(includeHud && HudManager.Instance != null)
			HudManager.Instance.ButtonOptions.interactable = enable;
	}

	/// <summary>
	/// True while a power-up tip or any dialog is open over the board.
	/// </summary>
	public static bool ShouldDisableInput()
	{
		bool b = PopUps.ShouldBlockInput();
		b = b || (MorePowerupUI.Instance != null && MorePowerupUI.Instance.IsVisible());
		b = b || (CoinShop.Instance != null && CoinShop.Instance.IsVisible());
		b = b || (LevelUnlocksManager.Instance != null && LevelUnlocksManager.IsVisible());
		b = b || (ChallengeMenu.Instance != null && ChallengeMenu.Instance.IsVisible());
		b = b || NewCityStore.IsVisible();
		return b;
	}
}
