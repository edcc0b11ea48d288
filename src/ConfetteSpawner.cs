/*
 * Bursts 80 UI confetti pieces from this object's origin and moves them with simple per-piece
 * physics. Explode clears any earlier burst, then creates 60 small cube pieces that fall and spin
 * and 20 larger strips that fly straight. Update integrates velocity, position and rotation for
 * every piece, but only for 4 seconds after the last Explode. After that the pieces stay where
 * they stopped until the next Explode or KillAll destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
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
	private float timeTillStop;
	private void Start()
	{
	}
	private void Update()
	{
		this.timeTillStop -= Time.deltaTime;
		if (this.timeTillStop < 0f)
		{
			return;
		}
		for (int i = 0; i < this.nodes.Count; i++)
		{
			ConfetteSpawner.Node node = this.nodes[i];
			node.velocity += new Vector2(0f, node.grav) * Time.deltaTime;
			node.position += node.velocity * Time.deltaTime;
			node.rot += node.rotSpeed * Time.deltaTime;
			// Pieces never go below local y -100, so falling pieces stop and collect at that
			// height.
			node.position.y = Mathf.Max(-100f, node.position.y);
			node.go.transform.localPosition = node.position;
			node.go.transform.localEulerAngles = new Vector3(0f, 0f, node.rot);
		}
	}
	public void Explode()
	{
		this.timeTillStop = 4f;
		this.KillAll();
		for (int i = 0; i < 60; i++)
		{
			GameObject piece = UnityEngine.Object.Instantiate<GameObject>(this.NodePrefab);
			piece.transform.SetParent(base.transform);
			piece.transform.localPosition = Vector3.zero;
			int spriteIndex = UnityEngine.Random.Range(0, this.CubeSprites.Length);
			Sprite sprite = this.CubeSprites[spriteIndex];
			piece.GetComponent<Image>().sprite = sprite;
			piece.transform.localScale = Vector3.one * 0.45f;
			ConfetteSpawner.Node node = new ConfetteSpawner.Node();
			node.go = piece;
			node.position = piece.transform.localPosition;
			node.velocity = new Vector2(UnityEngine.Random.Range(-this.spread, this.spread), UnityEngine.Random.Range(this.minS, this.maxS));
			this.nodes.Add(node);
			// Each piece starts turned along its launch direction plus 90 degrees: a velocity of
			// (0, 10) gives atan2 of 90, so rot is 180.
			node.rot = Mathf.Atan2(node.velocity.y, node.velocity.x) * 180f / Mathf.PI + 90f;
			node.grav = -20f;
			// The integer overload of Random.Range excludes its maximum, so spin runs from -400 to
			// 399 degrees per second.
			node.rotSpeed = UnityEngine.Random.Range(-400, 400);
		}
		for (int j = 0; j < 20; j++)
		{
			GameObject strip = UnityEngine.Object.Instantiate<GameObject>(this.NodePrefab);
			strip.transform.SetParent(base.transform);
			strip.transform.localPosition = Vector3.zero;
			int stripSpriteIndex = UnityEngine.Random.Range(0, this.StraightSprites.Length);
			Sprite stripSprite = this.StraightSprites[stripSpriteIndex];
			strip.GetComponent<Image>().sprite = stripSprite;
			strip.transform.localScale = Vector3.one * 1.5f;
			ConfetteSpawner.Node stripNode = new ConfetteSpawner.Node();
			stripNode.go = strip;
			stripNode.position = strip.transform.localPosition;
			// Strips launch at 0.7 times the cube speed range, 2.8 to 7 with the defaults, and
			// keep that velocity because their gravity is 0.
			stripNode.velocity = new Vector2(UnityEngine.Random.Range(-this.spread, this.spread), UnityEngine.Random.Range(this.minS * 0.7f, this.maxS * 0.7f));
			this.nodes.Add(stripNode);
			stripNode.rot = Mathf.Atan2(stripNode.velocity.y, stripNode.velocity.x) * 180f / Mathf.PI + 90f;
			stripNode.grav = 0f;
			stripNode.rotSpeed = 0f;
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
