/// <summary>
/// The rules a game runs under. QuickTap plays as BLITZ with random draws; every scripted lesson
/// plays as TUTORIAL.
/// </summary>
public enum GameModes
{
	NORMAL,
	BLITZ,
	ZEN,
	ARCADE,
	POCKETGAMER,
	TUTORIAL,
}
