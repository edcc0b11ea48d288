using UnityEngine;

/// <summary>
/// Loads the tile and number sprite sheets for GameManager. ShowNum forces the numbers on.
/// </summary>
public class TextureManager
{
	public static bool ShowNum = false;

	public static void LoadTextures()
	{
		GameManager.TileSprites = Resources.LoadAll<Sprite>("Textures/tiles");
		GameManager.NumSprites = Resources.LoadAll<Sprite>("Textures/numbers");
	}
}
