/*
 * Keeps a field of 14 drifting clouds built from random prefabs, each a child of this object at z
 * -1. Awake scatters them over x in -10..10 and y in -5..5. Update moves each cloud sideways, and
 * once one passes the edge it is heading for, a replacement is spawned at the mirrored x and the
 * old one is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class CloudManager : MonoBehaviour
{
	public class CloudNode
	{
		public GameObject go;
		public float direction;
		public float speed;
	}
	public GameObject[] prefabs;
	public List<CloudManager.CloudNode> nodes = new List<CloudManager.CloudNode>();
	private void Awake()
	{
		for (int i = 0; i < 14; i++)
		{
			this.Spawn(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-5f, 5f));
		}
	}
	private void Spawn(float x, float y)
	{
		CloudManager.CloudNode cloudNode = new CloudManager.CloudNode();
		cloudNode.go = (UnityEngine.Object.Instantiate(this.prefabs[UnityEngine.Random.Range(0, this.prefabs.Length)], new Vector3(x, y, -1f), Quaternion.identity) as GameObject);
		cloudNode.direction = ((UnityEngine.Random.Range(0f, 1f) < 0.5f) ? -1f : 1f);
		cloudNode.speed = UnityEngine.Random.Range(0.6f, 1.4f);
		cloudNode.go.transform.SetParent(base.transform);
		this.nodes.Add(cloudNode);
	}
	private void Update()
	{
		for (int i = 0; i < this.nodes.Count; i++)
		{
			CloudManager.CloudNode cloudNode = this.nodes[i];
			// Speed is 0.3 times a factor of 0.6 to 1.4, so clouds move 0.18 to 0.42 units per
			// second.
			Vector3 position = cloudNode.go.transform.position + new Vector3(cloudNode.direction * cloudNode.speed * 0.3f, 0f, 0f) * Time.deltaTime;
			bool passedEdge = false;
			if (cloudNode.direction > 0f && position.x > 10f)
			{
				passedEdge = true;
			}
			if (cloudNode.direction < 0f && position.x < -10f)
			{
				passedEdge = true;
			}
			cloudNode.go.transform.position = position;
			if (passedEdge)
			{
				this.Spawn(-cloudNode.go.transform.position.x, UnityEngine.Random.Range(-5f, 5f));
				UnityEngine.Object.Destroy(cloudNode.go);
				this.nodes.RemoveAt(i);
				i--;
				// At most one cloud is recycled per frame; the loop stops here because the list
				// has just changed.
				break;
			}
		}
	}
}
