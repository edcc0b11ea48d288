using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Mirrors target's interactable state onto the Button on this object.
/// </summary>
public class CopyButtonIteractionable : MonoBehaviour
{
	private Button s;
	public Button target;
	private void Start()
	{
		this.s = base.GetComponent<Button>();
	}
	private void Update()
	{
		// Only writes when the value differs.
		if (this.s.interactable != this.target.interactable)
		{
			this.s.interactable = this.target.interactable;
		}
	}
}
