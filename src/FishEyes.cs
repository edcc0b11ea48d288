/*
 * Drives a horizontal carousel of 10 recycled slots over a sprite list, with the slots near the
 * center drawn largest. SetUp builds the slots and fills them so that the first sprite sits in the
 * middle. While the new-city store is visible, each Update plays a flip sound when the centered
 * sprite changes, moves offset through UpdateDrag and lays out the slots. Drag and click handlers
 * change offset and posTar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class FishEyes : MonoBehaviour
{
	private List<FishEyeObject> slots = new List<FishEyeObject>();
	private List<Sprite> sprites;
	private int Amount;
	private int SpriteAmount;
	private int lastIndex;
	private float spread = 2.7f;
	private float width = 1f;
	private float dragAmount = 5f;
	private static GameObject FishEyeImagePrefab = null;
	private Vector3 previous = Vector3.zero;
	private float posCur;
	private float posTar;
	private float offset;
	private bool drag;
	public void FinishSetup()
	{
		this.lastIndex = this.GetCenterIndex();
	}
	public void SetUp(List<Sprite> _sprites)
	{
		this.Amount = 10;
		this.SpriteAmount = _sprites.Count;
		if (FishEyes.FishEyeImagePrefab == null)
		{
			FishEyes.FishEyeImagePrefab = (Resources.Load("Prefabs/FishEyeImage", typeof(GameObject)) as GameObject);
		}
		Rect rect = base.GetComponent<RectTransform>().rect;
		// This screen-space width is what OnDrag uses to turn pointer pixels into slot units.
		this.width = Camera.main.WorldToScreenPoint(rect.size).x;
		for (int i = 0; i < this.Amount; i++)
		{
			FishEyeObject fishEyeObject = new FishEyeObject();
			fishEyeObject.go = UnityEngine.Object.Instantiate<GameObject>(FishEyes.FishEyeImagePrefab);
			fishEyeObject.go.SetActive(false);
			fishEyeObject.go.transform.SetParent(base.transform);
			fishEyeObject.go.transform.localPosition = Vector3.zero;
			fishEyeObject.icon = fishEyeObject.go.transform.FindChild("Icon").GetComponent<Image>();
			this.slots.Add(fishEyeObject);
		}
		this.sprites = _sprites;
		for (int j = 0; j < this.Amount; j++)
		{
			// Slot j gets sprite Wrap(j - 5), so slot 5 in the middle shows sprite 0; with 3
			// sprites, slot 0 gets Wrap(-5) = 1.
			this.slots[j].index = this.Wrap(j - this.Amount / 2) % this.SpriteAmount;
			this.slots[j].icon.sprite = this.sprites[this.slots[j].index];
		}
		this.Update();
		for (int k = 0; k < this.Amount; k++)
		{
			this.slots[k].go.SetActive(true);
		}
	}
	/// <summary>
	/// Brings n into 0..SpriteAmount-1 in whole steps of SpriteAmount, so -5 with 3 sprites becomes
	/// 1.
	/// </summary>
	private int Wrap(int n)
	{
		while (n < 0)
		{
			n += this.SpriteAmount;
		}
		while (n >= this.SpriteAmount)
		{
			n -= this.SpriteAmount;
		}
		return n;
	}
	private void Update()
	{
		if (!NewCityStore.IsVisible())
		{
			return;
		}
		if (this.slots.Count == 0)
		{
			return;
		}
		if (this.sprites == null || this.sprites.Count == 0)
		{
			return;
		}
		if (this.lastIndex != this.GetCenterIndex())
		{
			SoundManager.Play(SoundManager.Instance.ClipPaperFlip);
			this.lastIndex = this.GetCenterIndex();
		}
		this.UpdateDrag();
		for (int i = 0; i < this.slots.Count; i++)
		{
			FishEyeObject fishEyeObject = this.slots[i];
			float x = ((i - this.Amount / 2) + this.offset) * this.spread;
			// Slot i sits at (i - 5 + offset) * 2.7. With offset 0 the middle slot has scale
			// cos(0) = 1, its neighbour at x 2.7 gets about 0.47, and slots further out are held
			// at 0.3.
			float scale = Mathf.Max(0.3f, Mathf.Cos(x * 0.4f) * 1f);
			float y = scale - 1.1f;
			y = 0f;
			fishEyeObject.go.transform.localPosition = new Vector3(x, y, 0f);
			fishEyeObject.go.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
	public void UpdateDrag()
	{
		if (this.sprites.Count == 0)
		{
			return;
		}
		if (!this.drag)
		{
			// Outside a drag, offset follows posTar at 5 slots per second, and posCur tracks how
			// far it has moved.
			if (this.posCur < this.posTar)
			{
				float step = Time.deltaTime * this.dragAmount;
				this.offset += step;
				this.posCur += step;
				this.posCur = Mathf.Min(this.posCur, this.posTar);
			}
			else if (this.posCur > this.posTar)
			{
				float step = Time.deltaTime * this.dragAmount;
				this.offset -= step;
				this.posCur -= step;
				this.posCur = Mathf.Max(this.posCur, this.posTar);
			}
			else
			{
				// Once posTar is reached, offset eases toward the nearest of -1, 0 or 1, so the
				// row comes to rest on a whole slot.
				float snapTarget = 0f;
				if (this.offset < -0.5f)
				{
					snapTarget = -1f;
				}
				if (this.offset > 0.5f)
				{
					snapTarget = 1f;
				}
				this.offset = Mathf.Lerp(this.offset, snapTarget, Time.deltaTime * 5f);
			}
		}
		// Adding 1 to offset while moving the first slot to the end lowers every other slot's list
		// position by 1, so (i - 5 + offset) and the layout stay unchanged.
		while (this.offset < -1f)
		{
			this.offset += 1f;
			FishEyeObject leftSlot = this.slots[0];
			this.slots.RemoveAt(0);
			leftSlot.index = this.GetNext();
			leftSlot.icon.sprite = this.sprites[leftSlot.index];
			this.slots.Add(leftSlot);
		}
		while (this.offset > 1f)
		{
			this.offset -= 1f;
			FishEyeObject rightSlot = this.slots[this.slots.Count - 1];
			this.slots.RemoveAt(this.slots.Count - 1);
			rightSlot.index = this.GetPrev();
			rightSlot.icon.sprite = this.sprites[rightSlot.index];
			this.slots.Insert(0, rightSlot);
		}
	}
	private int GetNext()
	{
		if (this.slots.Count == 0)
		{
			return 0;
		}
		return this.Wrap(this.slots[this.slots.Count - 1].index + 1);
	}
	private int GetPrev()
	{
		if (this.slots.Count == 0)
		{
			return 0;
		}
		return this.Wrap(this.slots[0].index - 1);
	}
	/// <summary>
	/// Returns the sprite index, not the list position, of the slot whose world x is nearest 0.
	/// </summary>
	public int GetCenterIndex()
	{
		if (this.slots.Count == 0)
		{
			return 0;
		}
		float closestDistance = 1000f;
		int index = 0;
		for (int i = 0; i < this.Amount; i++)
		{
			float distance = Mathf.Abs(this.slots[i].go.transform.position.x);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				index = this.slots[i].index;
			}
		}
		return index;
	}
	public void OnBeginDrag(BaseEventData eventData)
	{
		PointerEventData pointerEventData = eventData as PointerEventData;
		this.previous = pointerEventData.position;
		this.drag = true;
		// Setting posCur and posTar to offset cancels any pending click tween, so the drag starts
		// from where the row is.
		this.posCur = (this.posTar = this.offset);
	}
	public void OnDrag(BaseEventData eventData)
	{
		PointerEventData pointerEventData = eventData as PointerEventData;
		Vector3 position = pointerEventData.position;
		Vector3 delta = position - this.previous;
		// With width 1000, a 100 px move gives 100 / 1000 * 5 / 2.7 * 2.1, about 0.39 slots.
		float slotDelta = delta.x / this.width * 5f / this.spread;
		this.offset += slotDelta * 2.1f;
		this.previous = position;
		this.posCur = (this.posTar = this.offset);
	}
	public void OnEndDrag(BaseEventData eventData)
	{
		PointerEventData pointerEventData = eventData as PointerEventData;
		this.drag = false;
		this.posCur = (this.posTar = this.offset);
	}
	public void OnClick(BaseEventData eventData)
	{
		PointerEventData pointerEventData = eventData as PointerEventData;
		float x = Camera.main.ScreenToWorldPoint(pointerEventData.position).x;
		// A click more than 1 world unit right of center moves the target one slot so the row
		// scrolls left; a click within 1 unit of center changes nothing.
		if (x > 1f)
		{
			this.posTar -= 1f;
		}
		if (x < -1f)
		{
			this.posTar += 1f;
		}
	}
}
