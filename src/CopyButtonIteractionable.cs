/*
 * Every frame copies the target button's interactable state onto this object's Button, writing
 * only when the two differ.
 */
using UnityEngine;
using UnityEngine.UI;
public class CopyButtonIteractionable : MonoBehaviour
{
	private Button button;
	public Button target;
	private void Start()
	{
		this.button = base.GetComponent<Button>();
	}
	private void Update()
	{
		if (this.button.interactable != this.target.interactable)
		{
			this.button.interactable = this.target.interactable;
		}
	}
}
