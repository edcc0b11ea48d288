/*
 * Shows a player-editable city name on a Text label and stores it in PlayerPrefs under one key.
 * Awake loads the stored name, falling back to a default. OnClick opens the on-screen keyboard,
 * and Update polls it every frame until it closes.
 */
using UnityEngine;
using UnityEngine.UI;
public class CityName : MonoBehaviour
{
	private TouchScreenKeyboard tsk;
	public Text cityName;
	private string savedName = "City";
	private void Awake()
	{
		this.savedName = CityName.GetName();
		this.SetName(this.savedName);
	}
	public static string GetName()
	{
		return PlayerPrefs.GetString("__SS__CITY__NAME__", "Puzzleville");
	}
	private void Update()
	{
		if (this.tsk != null)
		{
			// Input is cut back to 70 characters while typing.
			if (this.tsk.text != null && this.tsk.text.Length > 70)
			{
				this.tsk.text = this.tsk.text.Substring(0, 70);
			}
			if (!this.tsk.active)
			{
				// Only a confirmed, non-empty entry is saved. Any other entry, typed text later
				// deleted included, puts the last saved name back on screen.
				if (this.tsk.done)
				{
					if (this.tsk.text.Length > 0)
					{
						this.savedName = this.tsk.text;
						this.SaveName(this.tsk.text);
						this.SetName(this.savedName);
					}
				}
				this.SetName(this.savedName);
				this.tsk = null;
			}
			else if (this.tsk.text.Length > 0)
			{
				// While the keyboard is open, any non-empty text is previewed live on the label.
				this.SetName(this.tsk.text);
			}
		}
	}
	private void SetName(string _name)
	{
		this.cityName.text = _name;
	}
	private void SaveName(string _name)
	{
		PlayerPrefs.SetString("__SS__CITY__NAME__", _name);
	}
	public void OnClick()
	{
		this.tsk = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.ASCIICapable);
	}
}
