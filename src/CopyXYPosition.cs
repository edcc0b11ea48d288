/*
 * Every frame moves this object to the target's world x and y while keeping its own z.
 */
using UnityEngine;
public class CopyXYPosition : MonoBehaviour
{
	public GameObject target;
	private void Update()
	{
		Vector3 position = base.transform.position;
		position.x = this.target.transform.position.x;
		position.y = this.target.transform.position.y;
		base.transform.position = position;
	}
}
