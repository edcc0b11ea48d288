/*
 * Drives a blur shader parameter from the Up and Down buttons, changing it by one unit per second
 * held and keeping it within 0 to 20, and shows the current value on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour {

	float value;
	
	void Start () {
        value = 0.0f;
        // Starts the material at zero blur.
        transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
	}
	
	void Update () {
		if(Input.GetButton("Up")){
			value += Time.deltaTime;
            if (value > 20.0f) value = 20.0f;
            transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}else if(Input.GetButton("Down")){
			value = (value - Time.deltaTime) % 20.0f;
            if (value < 0.0f) value = 0.0f;
            transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}
	}
	
	void OnGUI()
	{
		GUI.TextArea(new Rect(10,10,200,50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);
	}
}
