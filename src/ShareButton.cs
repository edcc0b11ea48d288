/*
 * Share button that tints itself and shows one of two child images according to its lock state. It
 * starts unlocked and redraws whenever Unlocked is set, on Start, and on taps outside an
 * animation.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {
    public static ShareButton Instance;

	GameObject goImageVisible;
	GameObject goImage;

    #region INIT
	/// <summary>
	/// Sets the backing field rather than the property, because UpdateRenderer needs the child
	/// objects that Awake looks up.
	/// </summary>
	public ShareButton() {
		this._Unlocked = true;
	}

	void Awake () {
        Instance = this;
		goImageVisible = transform.FindChild("ShareImageVisible").gameObject;
		goImage = transform.FindChild ("ShareImage").gameObject;
	}
	
	void Start () {
		UpdateRenderer ();
	}
    #endregion

	#region TAP
	public void MyOnMouseDown () {
		if (!GameLogic.InAnimation()) {
			Debug.Log ("Shared Call");
			UpdateRenderer();
		}
	}
	#endregion

	#region LOCK/UNLOCK
	private bool _Unlocked;
	public bool Unlocked {
		get { return _Unlocked; }
		set {
			_Unlocked = value;
			UpdateRenderer();
		}
	}
	
	public void UpdateRenderer() {
        Color normal = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Color disabled = new Color(0.4f, 0.4f, 0.4f, 1.0f);

		#region USING_COLOR
		bool enabled = true;
		if (!Unlocked) {
			enabled = false;
		}
		
		GetComponent<Renderer>().material.color = enabled ? normal : disabled;
		goImageVisible.SetActive (Unlocked);
		goImage.SetActive (!Unlocked);
		#endregion
	}
    #endregion
}
