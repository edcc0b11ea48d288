using UnityEngine;

/// <summary>
/// A cover over the screen while the scene loads; Show takes it away once the music is ready.
/// </summary>
public class ScreenHider : MonoBehaviour
{
	public static ScreenHider Instance;

	public static void Show()
	{
		if(Instance != null)
			Instance.gameObject.SetActive(false);
	}

	void Awake()
	{
		Instance = this;
	}
}
