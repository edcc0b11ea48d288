using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Floating texts, such as "+1" over a collected coin. Each rises over its target, fades and is
/// removed when its time is up.
/// </summary>
public class TextPopupManager : MonoBehaviour
{
	public static TextPopupManager Instance;

	class Popup
	{
		public GameObject go;
		public Text text;
		public float time;
		public float life;
	}

	List<Popup> popups = new List<Popup>();

	public void SpawnMoneyCollect(GameObject target, string text, Color color, float time)
	{
		Popup popup = new Popup();
		popup.go = new GameObject("TextPopup");
		popup.go.transform.SetParent(transform);
		popup.go.transform.position = target.transform.position + new Vector3(0, 0, -1);
		popup.text = popup.go.AddComponent<Text>();
		popup.text.text = text;
		popup.text.color = color;
		popup.life = time;
		popups.Add(popup);
	}

	void Update()
	{
		for(int i = 0; i < popups.Count; i++)
		{
			Popup popup = popups[i];
			popup.time += Time.deltaTime;
			if(popup.time >= popup.life)
			{
				Destroy(popup.go);
				popups.RemoveAt(i--);
				continue;
			}
			// Rises one unit a second and fades out over its life.
			popup.go.transform.position += new Vector3(0, Time.deltaTime, 0);
			Color c = popup.text.color;
			c.a = 1f - popup.time / popup.life;
			popup.text.color = c;
		}
	}

	void Awake()
	{
		Instance = this;
	}
}
