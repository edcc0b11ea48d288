using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Bursts 80 UI confetti pieces from this object's origin and simulates them for 4 seconds.
/// </summary>
public class ConfetteSpawner : MonoBehaviour
{
	public class Node
	{
		public GameObject go;
		public Vector2 velocity;
		public Vector2 position;
		public float grav;
		public float rotSpeed;
		public float rot;
	}
	public List<ConfetteSpawner.Node> nodes = new List<ConfetteSpawner.Node>();
	public Sprite[] StraightSprites;
	public Sprite[] CubeSprites;
	public GameObject NodePrefab;
	public float spread = 10f;
	public float minS = 4f;
	public float maxS = 10f;
	private float timeStillStop;
	private void Start()
	{
	}
	private void Update()
	{
		this.timeStillStop -= Time.deltaTime;
		// After the 4 seconds the pieces stop in place. They are not removed until the next
		// Explode.
		if (this.timeStillStop < 0f)
		{
			return;
		}
		for (int i = 0; i < this.nodes.Count; i++)
		{
			ConfetteSpawner.Node node = this.nodes[i];
			node.velocity += new Vector2(0f, node.grav) * Time.deltaTime;
			node.position += node.velocity * Time.deltaTime;
			node.rot += node.rotSpeed * Time.deltaTime;
			// Keeps falling pieces from going lower than -100 on local y.
			node.position.y = Mathf.Max(-100f, node.position.y);
			node.go.transform.localPosition = node.position;
			node.go.transform.localEulerAngles = new Vector3(0f, 0f, node.rot);
		}
	}
	public void Explode()
	{
		this.timeStillStop = 4f;
		// Clears the previous burst first, so repeated calls never pile up pieces.
		this.KillAll();
		for (int i = 0; i < 60; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.NodePrefab);
			gameObject.transform.SetParent(base.transform);
			gameObject.transform.localPosition = Vector3.zero;
			// CubeSprites and StraightSprites must each hold at least one sprite.
			int num = UnityEngine.Random.Range(0, this.CubeSprites.Length);
			Sprite sprite = this.CubeSprites[num];
			gameObject.GetComponent<Image>().sprite = sprite;
			gameObject.transform.localScale = Vector3.one * 0.45f;
			ConfetteSpawner.Node node = new ConfetteSpawner.Node();
			node.go = gameObject;
			node.position = gameObject.transform.localPosition;
			node.velocity = new Vector2(UnityEngine.Random.Range(-this.spread, this.spread), UnityEngine.Random.Range(this.minS, this.maxS));
			this.nodes.Add(node);
			// Points the piece along its launch direction: straight up (atan2 = 90°) gives 180°.
			node.rot = Mathf.Atan2(node.velocity.y, node.velocity.x) * 180f / 3.14159274f + 90f;
			node.grav = -20f;
			// Integer range, so the spin is -400 to 399 degrees per second.
			node.rotSpeed = (float)UnityEngine.Random.Range(-400, 400);
		}
		// The 20 long strips have no gravity or spin and fly straight at 70% of the launch speed.
		for (int j = 0; j < 20; j++)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.NodePrefab);
			gameObject2.transform.SetParent(base.transform);
			gameObject2.transform.localPosition = Vector3.zero;
			int num2 = UnityEngine.Random.Range(0, this.StraightSprites.Length);
			Sprite sprite2 = this.StraightSprites[num2];
			gameObject2.GetComponent<Image>().sprite = sprite2;
			gameObject2.transform.localScale = Vector3.one * 1.5f;
			ConfetteSpawner.Node node2 = new ConfetteSpawner.Node();
			node2.go = gameObject2;
			node2.position = gameObject2.transform.localPosition;
			node2.velocity = new Vector2(UnityEngine.Random.Range(-this.spread, this.spread), UnityEngine.Random.Range(this.minS * 0.7f, this.maxS * 0.7f));
			this.nodes.Add(node2);
			node2.rot = Mathf.Atan2(node2.velocity.y, node2.velocity.x) * 180f / 3.14159274f + 90f;
			node2.grav = 0f;
			node2.rotSpeed = 0f;
		}
	}
	public void KillAll()
	{
		for (int i = 0; i < this.nodes.Count; i++)
		{
			UnityEngine.Object.Destroy(this.nodes[i].go);
		}
		this.nodes.Clear();
	}
}
