/*
 * One carousel slot: its object, its icon Image and the index of the sprite it shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class FishEyeObject
{
	public GameObject go;
	public Image icon;
	public int index;
}
