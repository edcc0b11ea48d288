/*
 * Keeps coins on empty board slots, each with an expiry turn and an id. Progress runs once per
 * turn. It drops coins whose turn has passed or whose slot now holds a tile, and pays one money
 * when that tile is com, ind or res. It may then place a new coin on a random empty slot. Undo
 * rebuilds the coins through KillAll and Spawn. The static list of paid ids lets Spawn take that
 * money back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinSpawner : MonoBehaviour {

	public GameObject CoinPrefab;
	public static CoinSpawner Instance;

	public int NextCoinSpawnTurn = 5;

	private int CoinSpawnMinFeq = 15;
	private int CoinSpawnMaxFeq = 30;
	private int CoinLife = 3;

	public List<CoinInfo> Actives = new List<CoinInfo>();

	public class CoinInfo
	{
		public GameObject gameObject;
		public int killTurn;
		public Point position;
		public bool collected = false;
		public int UUID;
	}

	//does not takes into consideration the died turn on
	public static bool EnableSpawning = true;

	public static int UUID_COUNTER = 0;
	public static List<int> RecentlyUsedUUID = new List<int>();

	void Awake()
	{
		Instance = this;
	}

	// Update is called once per frame
	void Update () {
	
	}

	//manage killing the coin as well
	public void Progress()
	{
		if(EnableSpawning == false) return;

		for(int i = 0;i < Actives.Count;i++)
		{
			bool removed = false;

			// A coin goes once its kill turn is reached or its slot is no longer empty.
			removed |= GameStat.Turns >= Actives[i].killTurn;

			BoardSlot boardSlot = Board.Instance.GetBoardSlot(Actives[i].position);

			removed |= boardSlot.IsEmpty() == false;

			if(boardSlot.TileType == TILE_TYPE.com || boardSlot.TileType == TILE_TYPE.ind || boardSlot.TileType == TILE_TYPE.res)
			{
				GameStat.AddMoney(1);
				SoundManager.Play(SoundManager.Instance.ClipCombine);
				TextPopupManager.Instance.SpawnMoneyCollect(boardSlot.gameObject, "+1", Color.yellow, .8f);
				RecentlyUsedUUID.Add(Actives[i].UUID);
			}

			if(removed)
			{
				Destroy(Actives[i].gameObject);
				// The i-- makes the next loop step recheck this index, which now holds the
				// following coin.
				Actives.RemoveAt(i--);
			}
		}
		
		if(GameStat.Turns >= NextCoinSpawnTurn)
		{
			List<BoardSlot> boardSlots = GameLogic.GetEmptyBoardSlots();
			
			if(boardSlots.Count > 0)
			{
				int rndIndex = UnityEngine.Random.Range(0, boardSlots.Count);
				BoardSlot boardSlot = boardSlots[rndIndex];
				boardSlots.RemoveAt(rndIndex);

				Spawn(new Point(boardSlot.xPos, boardSlot.yPos), GameStat.Turns + CoinLife, UUID_COUNTER++);
			}
			// Integer Random.Range excludes its upper bound, so the next spawn comes 15 to 29
			// turns later; e.g. turn 5 gives 20 to 34.
			NextCoinSpawnTurn += UnityEngine.Random.Range(CoinSpawnMinFeq, CoinSpawnMaxFeq);
		}
	}

	public void KillAll()
	{
		while(Actives.Count > 0)
		{
			Destroy(Actives[0].gameObject);
			Actives.RemoveAt(0);
		}
	}

	public void Spawn(Point position, int killTurn, int uuid)
	{
		BoardSlot boardSlot = Board.Instance.GetBoardSlot(position);

		CoinInfo coinInfo = new CoinInfo();
		coinInfo.gameObject = Instantiate(CoinPrefab);
		coinInfo.killTurn = killTurn;
		coinInfo.position = position;
		coinInfo.UUID = uuid;

		SetPosition(coinInfo.gameObject, boardSlot.gameObject);
		Actives.Add(coinInfo);

		// A restored coin whose id was paid had its collect undone, so the money is subtracted and
		// the id forgotten.
		if(RecentlyUsedUUID.Contains(uuid))
		{
			GameStat.AddMoney(-1);
			RecentlyUsedUUID.Remove(uuid);
			TextPopupManager.Instance.SpawnMoneyCollect(coinInfo.gameObject, "-1", Color.red, .8f);
		}
	}

	private void SetPosition(GameObject source, GameObject target)
	{
		source.transform.position = target.transform.position + new Vector3(0, 0, -.1f);
	}
}
