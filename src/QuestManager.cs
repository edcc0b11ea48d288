using UnityEngine;

/// <summary>
/// Counts what the quests look at during a game.
/// </summary>
public class QuestManager : MonoBehaviour
{
	public static QuestManager Instance;

	public int undoUsed = 0;

	void Awake()
	{
		Instance = this;
	}
}
