using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One card place below the board: the card to play (normal), the card after it (next), the
/// parking place that keeps a card for later, and a second parking place that stays locked.
/// The cards still to come are: the next card, then the saved cards (last saved first), then new
/// draws, taken from a loaded tutorial deck while it lasts and otherwise made by DrawType.
/// </summary>
public class DeckSlot : MonoBehaviour
{
	public enum ROLE
	{
		NORMAL,
		NEXT,
		PARKING,
		PARKING_EXTRA,
	}

	public enum DRAW_TYPE
	{
		EASY,
		MEDIUM,
		HARD,
		RANDOM,
		POCKET_GAMER,
	}

	struct Card
	{
		public TILE_TYPE type;
		public int level;

		public Card(TILE_TYPE type, int level)
		{
			this.type = type;
			this.level = level;
		}
	}

	public ROLE Role;

	public TILE_TYPE TileType = TILE_TYPE.none;
	public int TileLevel;

	public static List<DeckSlot> Slots = new List<DeckSlot>();
	public static DeckSlot DeckSlotNormal;
	public static DeckSlot DeckSlotNext;
	public static DeckSlot DeckSlotParking;
	public static DeckSlot DeckSlotParkingExtra;

	/// <summary>
	/// The card place the player last picked; GameManager starts each game on the normal card.
	/// </summary>
	public static DeckSlot CurrentSelection;

	public static DRAW_TYPE DrawType = DRAW_TYPE.RANDOM;

	static List<Card> savedCards = new List<Card>();
	static Queue<Card> tutorialDeck = new Queue<Card>();

	static readonly Color lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	Vector3 homePosition;
	SpriteRenderer spriteRenderer;
	bool unlocked;

	void Awake()
	{
		homePosition = transform.position;
		spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer == null)
		{
			spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		}

		Slots.Add(this);
		if(Role == ROLE.NORMAL)
		{
			DeckSlotNormal = this;
			// A new scene starts a new deck.
			savedCards.Clear();
			tutorialDeck.Clear();
		}
		if(Role == ROLE.NEXT) DeckSlotNext = this;
		if(Role == ROLE.PARKING) DeckSlotParking = this;
		if(Role == ROLE.PARKING_EXTRA) DeckSlotParkingExtra = this;

		UpdateRenderer();
	}

	void OnDestroy()
	{
		Slots.Remove(this);
	}

	public bool Unlocked
	{
		get { return unlocked; }
		set
		{
			unlocked = value;
			UpdateRenderer();
		}
	}

	/// <summary>
	/// Draws the card, greyed while locked. The normal card shows the selected power-up instead,
	/// since that is what the next tap on the board will use.
	/// </summary>
	public void UpdateRenderer()
	{
		if(spriteRenderer == null)
		{
			return;
		}
		if(Role == ROLE.NORMAL && PowerUpSlot.CurrentSelection != null)
		{
			spriteRenderer.sprite = Resources.Load<Sprite>("Textures/powerup_" + PowerUpSlot.CurrentSelection.Type);
		}
		else
		{
			spriteRenderer.sprite = BoardSlot.GetSprite(TileType, TileLevel);
		}
		spriteRenderer.color = unlocked ? Color.white : lockedColor;
	}

	/// <summary>
	/// Hovers the card just in front of a board slot; null puts it back in its place.
	/// </summary>
	public void SetPosition(BoardSlot boardSlot)
	{
		if(boardSlot == null)
		{
			transform.position = homePosition;
		}
		else
		{
			transform.position = boardSlot.transform.position + new Vector3(0, 0, -0.2f);
		}
	}

	void SetCard(Card card)
	{
		TileType = card.type;
		TileLevel = card.level;
		UpdateRenderer();
	}

	Card GetCard()
	{
		return new Card(TileType, TileLevel);
	}

	#region DECK
	/// <summary>
	/// Empties every card place, forgets saved cards and unloads a tutorial deck.
	/// </summary>
	public static void Clear()
	{
		foreach(DeckSlot slot in Slots)
		{
			slot.SetCard(new Card(TILE_TYPE.none, 0));
		}
		savedCards.Clear();
		tutorialDeck.Clear();
	}

	/// <summary>
	/// When forced or when the normal card is empty, the next card becomes the normal card and
	/// the next place takes the last saved card, or else a new draw. Undo forces it to drop the
	/// card a crane move put in front of the deck.
	/// </summary>
	public static void TryDrawCard(bool force)
	{
		if(DeckSlotNormal == null || DeckSlotNext == null)
		{
			return;
		}
		if(!force && DeckSlotNormal.TileType != TILE_TYPE.none)
		{
			return;
		}
		// At the start of a game the next place is empty too.
		if(DeckSlotNext.TileType == TILE_TYPE.none)
		{
			DeckSlotNext.SetCard(TakeUpcoming());
		}
		DeckSlotNormal.SetCard(DeckSlotNext.GetCard());
		DeckSlotNext.SetCard(TakeUpcoming());
	}

	/// <summary>
	/// Puts the normal card back in front of the deck: it becomes the next card and the next card
	/// is saved behind it, so the cards come back in the same order. A landmark is not kept (it
	/// comes back from NewCityStore.PendingLandmark while unplaced), nor is an empty card. Returns
	/// whether a card was put back.
	/// </summary>
	public static bool SaveCurrentCardNormal()
	{
		if(DeckSlotNormal == null || DeckSlotNext == null)
		{
			return false;
		}
		TILE_TYPE type = DeckSlotNormal.TileType;
		if(type == TILE_TYPE.none || type == TILE_TYPE.landmark)
		{
			return false;
		}
		if(DeckSlotNext.TileType != TILE_TYPE.none)
		{
			savedCards.Add(DeckSlotNext.GetCard());
		}
		DeckSlotNext.SetCard(DeckSlotNormal.GetCard());
		return true;
	}

	static Card TakeUpcoming()
	{
		if(savedCards.Count > 0)
		{
			Card card = savedCards[savedCards.Count - 1];
			savedCards.RemoveAt(savedCards.Count - 1);
			return card;
		}
		if(tutorialDeck.Count > 0)
		{
			return tutorialDeck.Dequeue();
		}
		return DrawNewCard();
	}

	/// <summary>
	/// A new card of a random building kind. EASY gives a level 0 card that can make a match now
	/// when some kind can; MEDIUM level 0 or 1; HARD level 0; RANDOM level 0 with one chance in
	/// six of level 1; POCKET_GAMER level 1.
	/// </summary>
	static Card DrawNewCard()
	{
		TILE_TYPE type = (TILE_TYPE)Random.Range(1, 4);
		int level = 0;

		if(DrawType == DRAW_TYPE.EASY)
		{
			List<TILE_TYPE> matching = new List<TILE_TYPE>();
			for(int t = 1; t <= 3; t++)
			{
				if(GameLogic.GetLegitTutorialSlot((TILE_TYPE)t, 0).Count > 0)
				{
					matching.Add((TILE_TYPE)t);
				}
			}
			if(matching.Count > 0)
			{
				type = matching[Random.Range(0, matching.Count)];
			}
		}
		else if(DrawType == DRAW_TYPE.MEDIUM)
		{
			level = Random.Range(0, 2);
		}
		else if(DrawType == DRAW_TYPE.RANDOM)
		{
			level = Random.Range(0, 6) == 0 ? 1 : 0;
		}
		else if(DrawType == DRAW_TYPE.POCKET_GAMER)
		{
			level = 1;
		}
		return new Card(type, level);
	}
	#endregion

	#region TUTORIAL DECKS
	// Each deck lists the cards in the order they are played: the first is the normal card at the
	// start, the second the next card. Coordinates below are (x, y) on the lesson's board.

	static void LoadDeck(params Card[] cards)
	{
		tutorialDeck.Clear();
		savedCards.Clear();
		foreach(Card card in cards)
		{
			tutorialDeck.Enqueue(card);
		}
	}

	/// <summary>
	/// TutorialLegacy on PrepopulateOldTutorialBoard: res 1 at (1,1) in step 2, res 1 for step 3
	/// (three res 1 merge), ind 0 for step 5 (two ind 0 and two ind 1 merge in a chain of five),
	/// com 2 for step 7 (pairs with the com 2 in the corner, which the star of step 10 completes).
	/// </summary>
	public static void LoadOldTutorialDeck()
	{
		LoadDeck(
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.ind, 0),
			new Card(TILE_TYPE.com, 2));
	}

	/// <summary>
	/// TutorialNew on PrepopulateNewTutorialBoard: res 1 at (1,1) in step 2 and res 1 at (1,0) in
	/// step 3 (three res 1 merge), res 0 at (2,5) in step 5, com 0 at (3,2) in step 6, ind 0 at
	/// (5,1) in step 7 (ind 0 merge, then ind 1 in a chain). The crane of step 10 lifts that ind 2,
	/// which merges with the two ind 2 at (1,4) in step 11; then com 3 (matches the com 3 pair at
	/// the bottom right) and res 2 (pairs with the res 2 made in step 3) for the free turns.
	/// </summary>
	public static void LoadNewTutorialDeck()
	{
		LoadDeck(
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.res, 0),
			new Card(TILE_TYPE.com, 0),
			new Card(TILE_TYPE.ind, 0),
			new Card(TILE_TYPE.com, 3),
			new Card(TILE_TYPE.res, 2));
	}

	/// <summary>
	/// Tutorial4a1 and Tutorial4b1 on PrepopulateTutorialBoardB1: res 1 at (1,1), then res 1 at
	/// (1,0) with the res 1 at (0,1) (match of three), com 3 shown over (2,3) next to com 1 (no
	/// match) and played at (4,3) with the com 3 pair, res 0 at (2,4) with the res 0 pair.
	/// </summary>
	public static void LoadTutorialDeckB1()
	{
		LoadDeck(
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.com, 3),
			new Card(TILE_TYPE.res, 0));
	}

	/// <summary>
	/// Tutorial4b2 on PrepopulateTutorialBoardB2: com 2 is parked in step 0 and taken back in
	/// step 2, then played in step 3 on the first slot where it matches the com 2 pair; ind 0 is
	/// the card it swaps with and stays parked, ready for the ind 0 pair.
	/// </summary>
	public static void LoadTutorialDeckB2()
	{
		LoadDeck(
			new Card(TILE_TYPE.com, 2),
			new Card(TILE_TYPE.ind, 0));
	}

	/// <summary>
	/// Tutorial4b3 on PrepopulateTutorialBoardB3: the crane of step 2 puts the first card back and
	/// lifts the com 2 from (4,4), played at (3,3) in step 3 with the com 2 pair; the first card
	/// then returns. ind 1 and res 0 each match a pair in the free turns of step 4.
	/// </summary>
	public static void LoadTutorialDeckB3()
	{
		LoadDeck(
			new Card(TILE_TYPE.ind, 1),
			new Card(TILE_TYPE.res, 0));
	}

	/// <summary>
	/// Tutorial4b4 on a random board, which holds two level 1 tiles of each kind: one level 1 card
	/// of each kind to build on them. The bought landmark goes in front of these.
	/// </summary>
	public static void LoadTutorialDeckB4()
	{
		LoadDeck(
			new Card(TILE_TYPE.com, 1),
			new Card(TILE_TYPE.res, 1),
			new Card(TILE_TYPE.ind, 1));
	}
	#endregion

	#region TAP
	/// <summary>
	/// The parking place swaps its card with the normal card; an empty one takes the normal card
	/// and a new card is drawn. A tap on the normal card puts a selected power-up back.
	/// </summary>
	void OnMouseDown()
	{
		if(InputManager.ShouldDisableInput() || GameStat.GameOver || GameLogic.InAnimation())
		{
			return;
		}
		if(Role == ROLE.PARKING && Unlocked && InputManager.enableParkingDeck)
		{
			UseParking();
		}
		if(Role == ROLE.NORMAL && InputManager.enableNormalDeck)
		{
			CurrentSelection = this;
			if(PowerUpSlot.CurrentSelection != null)
			{
				PowerUpSlot.SetSelectionIndex(-1);
				UpdateRenderer();
			}
		}
	}

	void UseParking()
	{
		DeckSlot normal = DeckSlotNormal;
		// Nothing to park, and the landmark cannot be parked: it must be placed.
		if(normal.TileType == TILE_TYPE.none || normal.TileType == TILE_TYPE.landmark || TileType == TILE_TYPE.landmark)
		{
			return;
		}

		// The lesson moves on first, as the undo button does, so its next step sees the card that
		// is parked before the swap (Tutorial4b2 step 3 looks for where it fits).
		if(MatchCitySettings.IsTutorial && TutorialWalkthrough.Instance.RequiredParking)
		{
			TutorialWalkthrough.Instance.Progress();
		}

		Card parked = GetCard();
		SetCard(normal.GetCard());
		if(parked.type == TILE_TYPE.none)
		{
			normal.SetCard(new Card(TILE_TYPE.none, 0));
			TryDrawCard(false);
		}
		else
		{
			normal.SetCard(parked);
		}

		GameStat.ParkingUsed++;
		if(GameStat.ParkingFirstUsed < 0)
		{
			GameStat.ParkingFirstUsed = GameStat.Turns;
		}
		GameStateManager.OverrideCurrent();
		SoundManager.Play(SoundManager.Instance.ClipClickUp);
	}
	#endregion
}
