using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Each lesson steps from its first step to completion with the inputs it asks for.</summary>
	public class TutorialTests
	{
		/// <summary>Does what the step asks for, as a player following the covers would.</summary>
		static void Follow(TutorialWalkthrough w)
		{
			TutorialBase lesson = w.tutorialCurrent;
			if(G.Open("ChallengeMenu/Root"))
				G.Send("ChallengeMenu", "OnButtonPressed", "Close");
			else if(w.RequiredSpot != null)
				Scene.Tap(w.RequiredSpot.x, w.RequiredSpot.y);
			else if(w.RequiredParking)
				G.Send("DeckSlotParking", "OnMouseDown");
			else if(w.RequiredUndo)
				G.Send("UndoButton", "OnButtonPressed");
			else if(w.RequestPowerUpSlot != null)
				G.Send(w.RequestPowerUpSlot.name, "OnMouseDown");
			else if(lesson is Tutorial4b1 && w.TutorialProgress == 8)
				G.Send("ChallengeMenu", "OnButtonPressed", "Open");
			else if(lesson is Tutorial4b4 && w.TutorialProgress == 1)
				G.Send("NewCityStore", "OnButtonPressed", "Show");
			else if(lesson is Tutorial4b4 && w.TutorialProgress == 2)
				G.Send("NewCityStore", "OnButtonPressed", "Buy");
			else if(w.ProgressAtTurn > 0 || Plays(lesson, w.TutorialProgress))
				TapAGoodSlot();
			else
				G.Send("TutorialWalkthrough", "OnButtonPressedNext");
		}

		/// <summary>The steps that wait for play without a turn count: they move on by themselves.</summary>
		static bool Plays(TutorialBase lesson, int step)
		{
			return (lesson is TutorialNew && step == 12) || (lesson is Tutorial4b3 && step == 4)
				|| (lesson is Tutorial4b4 && step == 3) || (lesson is Tutorial4b2 && step == 1);
		}

		/// <summary>
		/// With a power-up selected: a slot it can be used on. Else an empty slot where the card
		/// matches, else any empty slot.
		/// </summary>
		static void TapAGoodSlot()
		{
			PowerUpSlot power = PowerUpSlot.CurrentSelection;
			if(power != null)
			{
				List<BoardSlot> targets = power.Type == POWER_UP_TYPE.POWER_UP_STAR ? GameLogic.GetAllGoodEmpty()
					: Board.boardInfo.boardSlots.Cast<BoardSlot>().Where(s => BoardSlot.IsBuilding(s.TileType)).ToList();
				if(targets.Count > 0)
					Scene.Tap(targets[0].xPos, targets[0].yPos);
				else
					G.Send(power.name, "OnMouseDown");
				return;
			}
			DeckSlot card = DeckSlot.DeckSlotNormal;
			List<BoardSlot> good = GameLogic.GetLegitTutorialSlot(card.TileType, card.TileLevel);
			BoardSlot slot = good.Count > 0 ? good[0] : GameLogic.GetEmptyBoardSlots().First();
			Scene.Tap(slot.xPos, slot.yPos);
		}

		[Theory]
		[InlineData("TutorialOld", false, 1, null)]
		[InlineData("Tutorial", false, 1, null)]
		[InlineData("TutorialA1", false, 1, "_Finished_tutorial_0_")]
		[InlineData("TutorialB1", true, 1, "_Finished_tutorial_1_")]
		[InlineData("TutorialB2", true, 4, "_Finished_tutorial_2_")]
		[InlineData("TutorialB3", true, 2, "_Finished_tutorial_3_")]
		[InlineData("TutorialB4", true, 7, "_Finished_tutorial_4_")]
		public void LessonStepsToCompletionAndIsRecorded(string mode, bool full, int level, string finishedKey)
		{
			G.NewPlayer(level);
			if(finishedKey != null)
				PlayerPrefs.DeleteKey(finishedKey);
			// A lesson the player has not finished is the one the menu's Normal starts.
			G.Start(finishedKey != null ? "Normal" : mode, full);
			Assert.Equal(mode, MainMenu.SelectedMode);
			TutorialWalkthrough w = TutorialWalkthrough.Instance;
			int steps = w.tutorialCurrent.TutorialSteps.Length;

			for(int i = 0; i < 300 && !w.IsCompleted(); i++)
			{
				Follow(w);
				Assert.False(GameStat.GameOver, mode + " ended at step " + w.TutorialProgress);
			}

			Assert.True(w.IsCompleted(), mode + " stuck at step " + w.TutorialProgress + "\n" + Program.Report());
			Assert.Equal(steps, w.TutorialProgress);
			Assert.True(MainMenu.GetCompletedTutorial());
			Assert.True(G.Sent("tutorial completed"));
			Assert.True(InputManager.enableBoard);
			Assert.Empty(Host.Exceptions);
			if(finishedKey != null)
				Assert.True(LevelUnlocksManager.IsFinished(finishedKey));

			G.Start("Normal", full);
			Assert.Equal("Normal", MainMenu.SelectedMode);
		}

		[Fact]
		public void ScriptedPressesMatchOnTheLessonsBoard()
		{
			G.Play("TutorialOld");
			TutorialWalkthrough w = TutorialWalkthrough.Instance;
			while(w.RequiredSpot == null)
				Follow(w);
			Assert.Equal(2, w.TutorialProgress);

			// Step 2 asks for (1,1), step 3 for (1,0) behind a match-3 cover: that press merges.
			Follow(w);
			Assert.Equal(3, w.TutorialProgress);
			Assert.True(G.Open("TutorialMisc/CoverMatch3"));
			int matches = GameStat.NumberOfMatches;
			Scene.Tap(3, 3);
			Assert.Equal(3, w.TutorialProgress);
			Follow(w);
			Assert.Equal(4, w.TutorialProgress);
			Assert.True(GameStat.NumberOfMatches > matches);
		}
	}
}
