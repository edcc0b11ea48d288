using UnityEngine;

/// <summary>
/// The free gift panel. RequestShow, set by a notification click, opens it on the next frame.
/// </summary>
public class PanelFreeGift : MonoBehaviour
{
	public static bool RequestShow = false;

	public GameObject Root;

	public bool IsVisible()
	{
		return Root.activeSelf;
	}

	void Update()
	{
		if(RequestShow)
		{
			RequestShow = false;
			Root.SetActive(true);
			SoundManager.Play(SoundManager.Instance.ClipClickAppear);
		}
	}

	public void OnButtonPressed(string type)
	{
		if(type.Equals("Close"))
		{
			Root.SetActive(false);
			SoundManager.Play(SoundManager.Instance.ClipButtonClick);
		}
	}

	void Awake()
	{
		Root.SetActive(false);
	}
}
