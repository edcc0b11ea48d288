/*
 * Runs the game from a console. Main starts the scene through Scene.Start, lets it settle, then
 * reads lines until end of input or "quit", passes each line to Execute, and prints Report after
 * it. Execute turns each command into a Scene tap or frame run, a reflective SendMessage through
 * Send, keyboard or key input, a Host pause, or a simulated notification click; most commands end
 * with Scene.Settle so animations finish before the report. Report reads the game's static
 * instances and lists open dialogs through Describe, AllTexts and Under, using a fixed table of
 * parent/name paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The start: plays the game in a terminal. Unity's part is done here and no more: the scene is
	/// built in code, frames run, and typed lines become taps, button presses and keys.
	/// Usage: MODE [full], then lines such as "tap 1 2" (see Help).
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Printed once after start-up and again for any unknown command word.
		/// </summary>
		const string Help =
			"tap X Y | send OBJECT METHOD [ARG] | key NAME | wait SECONDS | pause | resume | type TEXT | notify | quit";

		public static void Main(string[] args)
		{
			// With no arguments the mode is "Normal". The first argument goes unchanged to
			// Scene.Start, which passes it on to MainMenu.StartGame.
			string mode = args.Length > 0 ? args[0] : "Normal";
			// Any later argument equal to "full", ignoring case, turns on the full game; "Blitz
			// FULL" gives full = true.
			bool full = args.Skip(1).Any(a => a.ToLowerInvariant() == "full");

			string locked = Scene.Start(mode, full);
			// A non-null result is the menu's lock message. It is printed and the program ends
			// without running any frames or reading input.
			if(locked != null)
			{
				Console.WriteLine(locked);
				return;
			}
			// Start-up animations run before the first board is printed.
			Scene.Settle();
			Console.WriteLine("Lines: " + Help);
			Console.Write(Report());

			string line;
			// A null from ReadLine means input has ended. This ends the loop the same way "quit"
			// does, so both paths reach the Host.Quit and PlayerPrefs.Save at the end.
			while((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines are skipped with no echo and no report.
				if(line.Length == 0)
					continue;
				// The echo puts each piped command next to the report it produced.
				Console.WriteLine("> " + line);
				if(!Execute(line))
					break;
				Console.Write(Report());
			}
			Host.Quit();
			PlayerPrefs.Save();
		}

		/// <summary>Carries out one typed line; false on quit.</summary>
		public static bool Execute(string line)
		{
			// Main only passes trimmed, non-empty lines, so parts always has at least one entry
			// and parts[0] is safe.
			string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string command = parts[0].ToLowerInvariant();
			// rest keeps the inner spaces after the command word, so "type New Town" types "New
			// Town".
			string rest = line.Substring(parts[0].Length).Trim();
			int x, y;
			float seconds;

			switch(command)
			{
			case "tap":
				// The checks short-circuit in order. Too few parts or a non-integer coordinate
				// prints the message without calling Scene.Tap; "tap a 2" is an example. Otherwise
				// the message appears only when Tap finds no slot.
				if(parts.Length < 3 || !int.TryParse(parts[1], out x) || !int.TryParse(parts[2], out y) || !Scene.Tap(x, y))
					Console.WriteLine("No board slot there.");
				break;
			case "send":
				if(parts.Length < 3)
					Console.WriteLine("send OBJECT METHOD [ARG]");
				else
					Send(parts[1], parts[2], parts.Length > 3 ? string.Join(" ", parts.Skip(3)) : null);
				// Settle also runs after the usage message, so frames still pass.
				Scene.Settle();
				break;
			case "key":
				Key(rest);
				Scene.Settle();
				break;
			case "wait":
				// The invariant culture makes "0.5" parse the same in every locale. "wait 1" runs
				// 30 frames of 1/30 s. Unlike most commands, wait does not settle afterwards.
				if(float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Scene.Run(seconds);
				else
					Console.WriteLine("wait SECONDS");
				break;
			case "pause":
				Host.Pause(true);
				Scene.Settle();
				break;
			case "resume":
				Host.Pause(false);
				Scene.Settle();
				break;
			case "type":
				// Type returns false when no on-screen keyboard is open, and the text is dropped.
				if(!TouchScreenKeyboard.Type(rest))
					Console.WriteLine("No keyboard is open (send CityName OnClick opens it).");
				Scene.Settle();
				break;
			case "notify":
				// The payload a local notification click carries, with kind set to local.
				NativeNotificationAgent.FireClick(new Dictionary<string, string> { { "kind", "local" } });
				Scene.Settle();
				break;
			case "quit":
				// The only case that makes Execute return false, which stops Main's loop.
				return false;
			default:
				Console.WriteLine("Lines: " + Help);
				break;
			}
			return true;
		}

		/// <summary>
		/// Return and Escape go to the open keyboard (confirm, cancel); other names are keys, or
		/// buttons such as "Up" that scripts read with Input.GetButton.
		/// </summary>
		static void Key(string name)
		{
			KeyCode key;
			// Parsing ignores case, so "return" and "escape" match. Names that are not KeyCodes,
			// such as "Up", become button presses.
			bool isKey = Enum.TryParse(name, true, out key);
			// Return and Escape close the keyboard only while one is open: Return confirms and
			// Escape cancels. With no keyboard open they are pressed as ordinary keys.
			if(isKey && (key == KeyCode.Return || key == KeyCode.Escape) && TouchScreenKeyboard.Current != null)
				TouchScreenKeyboard.Close(key == KeyCode.Return);
			else if(isKey)
				Input.PressKey(key);
			else
				Input.PressButton(name);
		}

		/// <summary>
		/// A button press: SendMessage to the named object. A button that is not interactable does
		/// nothing. An argument naming an object is handed on as its component when the method takes
		/// one; to a method that takes a pointer event, the argument "X Y" is a screen position
		/// (1080 x 1920, 0 0 at the bottom left). With no such object, a public static method of the
		/// class of that name is called.
		/// </summary>
		public static void Send(string target, string method, string arg)
		{
			// GameObject.Find returns active objects only, so a name under an inactive parent
			// takes the static-method path below.
			GameObject go = GameObject.Find(target);
			if(go == null)
			{
				// target is used as a full type name inside the assembly that declares
				// GameManager.
				Type type = typeof(GameManager).Assembly.GetType(target);
				// Only public static methods with no parameters match. On this path the argument
				// is ignored.
				MethodInfo m = type == null ? null : type.GetMethod(method, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if(m != null)
					m.Invoke(null, null);
				else
					Console.WriteLine("No active object " + target + ".");
				return;
			}
			Button button = go.GetComponent<Button>();
			// Only a Button component is checked. An object without one always receives the
			// message.
			if(button != null && !button.interactable)
			{
				Console.WriteLine(target + " is not interactable.");
				return;
			}
			// By default the method receives the raw argument string, or null when none was typed.
			object value = arg;
			GameObject named = arg == null ? null : GameObject.Find(arg);
			// Each component with a public one-parameter method of this name can replace value.
			// Because value carries over between components, the last match decides what is sent.
			foreach(MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = mb.GetType().GetMethod(method);
				ParameterInfo[] ps = m == null ? null : m.GetParameters();
				if(ps == null || ps.Length != 1)
					continue;
				// If the argument names an active object and the parameter is a Component type,
				// that object's component of that exact type is passed. A pointer-event parameter
				// receives Pointer(arg) instead.
				if(named != null && typeof(Component).IsAssignableFrom(ps[0].ParameterType))
					value = named.GetComponent(ps[0].ParameterType);
				else if(typeof(BaseEventData).IsAssignableFrom(ps[0].ParameterType))
					value = Pointer(arg);
			}
			// SendMessage reaches every component on the object that has the method, and all of
			// them get the same value.
			go.SendMessage(method, value);
		}

		/// <summary>A pointer event at the typed screen position "X Y".</summary>
		static PointerEventData Pointer(string arg)
		{
			// A null argument counts as empty and gives (0, 0). A coordinate that is missing or
			// does not parse stays 0, so "540" gives (540, 0).
			string[] xy = (arg ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float x = 0, y = 0;
			if(xy.Length > 0) float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
			if(xy.Length > 1) float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			return new PointerEventData { position = new Vector2(x, y) };
		}

		/// <summary>
		/// A short code for each board cell; a level 2 residential tile shows as "r2". Types not
		/// listed show as "-".
		/// </summary>
		static string Tile(TILE_TYPE type, int level)
		{
			switch(type)
			{
			case TILE_TYPE.com: return "c" + level;
			case TILE_TYPE.res: return "r" + level;
			case TILE_TYPE.ind: return "i" + level;
			case TILE_TYPE.mountain: return "MT";
			case TILE_TYPE.landmark: return "LM";
			case TILE_TYPE.empty: return ".";
			default: return "-";
			}
		}

		/// <summary>
		/// An empty slot shows "-". A locked card keeps its tile code and adds " (locked)".
		/// </summary>
		static string Card(DeckSlot slot)
		{
			if(slot == null)
				return "-";
			string text = Tile(slot.TileType, slot.TileLevel);
			return slot.Unlocked ? text : text + " (locked)";
		}

		/// <summary>What the player would see: the board, the cards, the counters and what is open.</summary>
		public static string Report()
		{
			StringBuilder sb = new StringBuilder();
			Board board = Board.Instance;
			// Before the board and its info exist, the report is a single line.
			if(board == null || Board.boardInfo == null)
				return "(no game)\n";

			// The city label appears only while CityName/Text is active.
			GameObject city = GameObject.Find("CityName/Text");
			if(city != null)
				sb.Append(city.GetComponent<Text>().text + ": ");
			sb.Append("Mode " + MainMenu.SelectedMode + (MainMenu.IsChallenge ? " (daily challenge)" : ""));
			sb.Append("  Score " + GameStat.Scores + "  Turns " + GameStat.Turns + "  Coins " + GameStat.Money);
			// Experience is shown against the requirement for the next level, so at level 3 this
			// calls CalculateRequireExpForLevel(4).
			sb.Append("  Level " + GameStat.Levels + " (exp " + GameStat.Exp + "/" + GameStat.CalculateRequireExpForLevel(GameStat.Levels + 1) + ")");
			if(GameLogic.currentGameMode == GameModes.BLITZ)
				sb.Append("  Time " + Mathf.CeilToInt(GameStat.BlitzTimeRemaining) + " s");
			if(GameStat.GameOver)
				sb.Append("  GAME OVER");
			sb.AppendLine();

			// Coin positions become "x,y" strings, and a cell whose coordinates give the same
			// string gets a "$"; a coin at (2, 3) marks column 2, row 3.
			HashSet<string> coins = new HashSet<string>(CoinSpawner.Instance.Actives.Select(c => c.position.x + "," + c.position.y));
			sb.Append("   ");
			// Column numbers are padded to 4 characters, the same width as each cell.
			for(int x = 0; x < board.Cols; x++)
				sb.Append(x.ToString().PadRight(4));
			sb.AppendLine();
			for(int y = 0; y < board.Rows; y++)
			{
				sb.Append(y + "  ");
				for(int x = 0; x < board.Cols; x++)
				{
					BoardSlot slot = board.GetBoardSlot(new Point(x, y));
					string cell = Tile(slot.TileType, slot.TileLevel) + (coins.Contains(x + "," + y) ? "$" : "");
					sb.Append(cell.PadRight(4));
				}
				sb.AppendLine();
			}

			// An inactive normal card prints "(hidden)" and an inactive parking slot "(not
			// unlocked)". Next and Extra are always printed.
			sb.Append("Card " + (DeckSlot.DeckSlotNormal.gameObject.activeSelf ? Card(DeckSlot.DeckSlotNormal) : "(hidden)"));
			sb.Append("  Next " + Tile(DeckSlot.DeckSlotNext.TileType, DeckSlot.DeckSlotNext.TileLevel));
			sb.Append("  Parking " + (DeckSlot.DeckSlotParking.gameObject.activeSelf ? Card(DeckSlot.DeckSlotParking) : "(not unlocked)"));
			sb.AppendLine("  Extra " + Card(DeckSlot.DeckSlotParkingExtra));

			sb.Append("Power-ups");
			foreach(PowerUpSlot p in PowerUpSlot.Slots)
			{
				// POWER_UP_CRANE is shown as "crane".
				string name = p.Type.ToString().Replace("POWER_UP_", "").ToLowerInvariant();
				sb.Append(" " + name + " " + p.RemainingPowerUps + (p == PowerUpSlot.CurrentSelection ? " (selected)" : "") + (p.Unlocked ? "" : " (locked)"));
			}
			// Shows whether the undo button is interactable and how many previous states are
			// stored.
			sb.AppendLine("  Undo " + (UndoButton.Instance.GetComponent<Button>().interactable ? "on" : "off") + " (" + GameStateManager.previousStates.Count + ")");

			if(MatchCitySettings.IsTutorial)
			{
				TutorialWalkthrough w = TutorialWalkthrough.Instance;
				sb.Append("Tutorial " + w.tutorialCurrent.GetType().Name + " step " + w.TutorialProgress + " of " + w.tutorialCurrent.TutorialSteps.Length);
				if(w.IsCompleted()) sb.Append(" (completed)");
				if(w.RequiredSpot != null) sb.Append(", tap " + w.RequiredSpot.x + " " + w.RequiredSpot.y);
				if(w.RequiredParking) sb.Append(", use parking");
				if(w.RequiredUndo) sb.Append(", press undo");
				if(w.RequestPowerUpSlot != null) sb.Append(", press " + w.RequestPowerUpSlot.name);
				if(w.ProgressAtTurn > 0) sb.Append(", play to turn " + w.ProgressAtTurn);
				// waiting is true when the step asks for some action. With no action asked, the
				// step unfinished and board input off, the only way on is the Next button, so the
				// hint names it.
				bool waiting = w.RequiredSpot != null || w.RequiredParking || w.RequiredUndo || w.RequestPowerUpSlot != null || w.ProgressAtTurn > 0;
				if(!waiting && !w.IsCompleted() && !InputManager.enableBoard)
					sb.Append(" (next: send TutorialWalkthrough OnButtonPressedNext)");
				sb.AppendLine();
			}

			List<string> open = new List<string>();
			// Each active object is labelled "parent/name", the form the dialogs table uses.
			foreach(GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
			{
				string path = go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
				string shown = Describe(go, path);
				if(shown != null) open.Add(shown);
			}
			if(NewCityStore.IsVisible())
				open.Add("landmark in the centre: " + NewCityStore.LandmarkSprites[NewCityStore.Instance.fishEyes.GetCenterIndex()].name);
			if(TouchScreenKeyboard.Current != null)
				open.Add("keyboard [" + TouchScreenKeyboard.Current.text + "] (key Return confirms, key Escape cancels)");
			if(open.Count > 0)
				sb.AppendLine("Open: " + string.Join(", ", open));
			return sb.ToString();
		}

		/// <summary>
		/// Paths match Report's "parent/name" labels. Entries ending "/Root" or "/Holder" are shown
		/// by their parent's name; the rest by their own name.
		/// </summary>
		static readonly string[] dialogs =
		{
			"PopUps/ArcadeModePopup", "PopUps/WatchVideoPopup", "PopUps/AdErrorPopup", "PopUps/MoveableWarningPopup",
			"PopUps/PowerupWarningPopup", "PopUps/PanelCoins", "PopUps/PanelShuffle", "PopUps/PanelCrane", "PopUps/PanelHammer",
			"PopUps/PanelTipHammer", "PopUps/PanelTipCrane", "PopUps/PanelTipShuffle", "PopUps/PanelPowerupLocked",
			"MorePowerupUI/Root", "CoinShop/Root", "ChallengeMenu/Root", "LevelUnlocksManager/Root", "PanelOptions/Root",
			"PanelFreeGift/Root", "NewCityStore/Root", "GameOverMenu/Root", "LockedLevelToast/Holder",
			"Root/PanelHelpZen", "Root/PanelHelpArcade", "Root/PanelHelpQuickTap", "ButtonGoal/IconCompleteNotification",
		};

		static string Describe(GameObject go, string path)
		{
			// Tutorial covers are listed with what lies under their position, except
			// CoverEverything, which is listed by name only.
			if(go.name.StartsWith("Cover") && go.transform.parent != null && go.transform.parent.name == "TutorialMisc")
				return go.name + (go.name == "CoverEverything" ? "" : " over " + Under(go.transform.position));
			if(go.name == "TextPopup")
				return "text \"" + go.GetComponent<Text>().text + "\"";
			if(!dialogs.Contains(path))
				return null;
			// "CoinShop/Root" shows as "CoinShop", and "PopUps/PanelCoins" as "PanelCoins".
			string name = path.EndsWith("/Root") || path.EndsWith("/Holder") ? path.Substring(0, path.IndexOf('/')) : go.name;
			// Empty texts are dropped. The rest follow AllTexts' depth-first order.
			IEnumerable<string> texts = AllTexts(go).Where(t => t.Length > 0);
			return texts.Any() ? name + " [" + string.Join("; ", texts) + "]" : name;
		}

		static IEnumerable<string> AllTexts(GameObject go)
		{
			// An inactive subtree gives no texts, so hidden children of an open dialog are not
			// listed.
			if(!go.activeInHierarchy)
				yield break;
			Text text = go.GetComponent<Text>();
			if(text != null)
				yield return text.text.Replace("\n", " ");
			for(int i = 0; i < go.transform.childCount; i++)
			{
				foreach(string t in AllTexts(go.transform.GetChild(i).gameObject))
					yield return t;
			}
		}

		/// <summary>The board slot or named object under a world position.</summary>
		static string Under(Vector3 position)
		{
			// Returns the first object in Host.Objects order within 0.01 on x and y; z is ignored.
			// Covers and objects that are neither a board slot nor a known control are passed
			// over. If nothing matches, the raw coordinates are printed.
			foreach(GameObject go in Host.Objects)
			{
				Vector3 p = go.transform.position;
				if(go.name.StartsWith("Cover") || Mathf.Abs(p.x - position.x) > 0.01f || Mathf.Abs(p.y - position.y) > 0.01f)
					continue;
				BoardSlot slot = go.GetComponent<BoardSlot>();
				if(slot != null)
					return "slot " + slot.xPos + " " + slot.yPos;
				if(go.GetComponent<DeckSlot>() != null || go.GetComponent<PowerUpSlot>() != null || go.GetComponent<UndoButton>() != null || go.GetComponent<Button>() != null)
					return go.name;
			}
			return "(" + position.x + ", " + position.y + ")";
		}
	}
}
