/*
 * Drives the tutorial through its scenes. Each test signs in through World, builds the Hangar or
 * BattleField objects the tutorial needs, then clicks the next button or dispatches game events.
 * After each step it checks the step saved under the "TutorialStep" PlayerPrefs key. The static
 * fields hold the latest scene's objects, so Scene must run before Next or any check of the
 * before-fight panel.
 */
using System;
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;
using Xunit;
using static TutorialSteps;

public class TutorialTests
{
	/// <summary>
	/// Replaced on every Scene call; Next clicks whichever button the last scene built.
	/// </summary>
	static GameObject _nextButton;
	/// <summary>
	/// Set only by a BattleField scene; after a Hangar scene it still points at the previous
	/// battle's panel.
	/// </summary>
	static GameObject _beforeFight;

	/// <summary>A scene's tutorial objects: the Tutorial, its next button and, in BattleField, the loading and activate panels.</summary>
	static void Scene(string level)
	{
		// A level the game has already switched to, such as BattleField after FightStep1, is not
		// loaded a second time.
		if (Application.loadedLevelName != level)
		{
			Application.LoadLevel(level);
		}
		// One frame lets the level change settle before the scene's objects are added.
		World.Frames(1);
		var tutorial = World.Add<Tutorial>("Tutorial");
		_nextButton = World.Add<ButtonNextStep>("ButtonNextStep").gameObject;
		if (level == "BattleField")
		{
			var loading = World.Add<LoadingGame>("LoadingGame");
			loading.LoadingPanel = new GameObject("LoadingPanel");
			_beforeFight = loading.BeforeFightPanel = new GameObject("BeforeFightPanel");
			// Starts hidden, so the test can see the tutorial show it at ActivateStep and hide it
			// on "mechActivated".
			_beforeFight.SetActive(false);
			var activate = World.Add<ShowActivateButton>("ShowActivateButton");
			activate.Panel = _beforeFight.AddComponent<UIPanelNG>();
			activate.Tutorial = tutorial;
		}
		// A second frame lets the new components start and read or remap the stored step before
		// any assertion.
		World.Frames(1);
	}

	static TutorialSteps Stored()
	{
		// An unset key reads as -1, so a check fails if nothing has been saved yet.
		return (TutorialSteps)PlayerPrefs.GetInt("TutorialStep", -1);
	}

	static void Next(params TutorialSteps[] steps)
	{
		foreach (var step in steps)
		{
			// The step is checked right after each click, with no frames in between.
			_nextButton.SendMessage("OnClick");
			Assert.Equal(step, Stored());
		}
	}

	/// <summary>
	/// With the default of zero frames, the check runs in the same frame as the dispatch.
	/// </summary>
	static void Send(string eventId, TutorialSteps expected, int frames = 0)
	{
		EventDispatcher.Instance.Dispatch(eventId, EventArgs.Empty);
		World.Frames(frames);
		Assert.Equal(expected, Stored());
	}

	[Fact]
	public void NewPlayerWalksEveryStepToTheEnd()
	{
		World.SignIn();
		Scene("Hangar");
		Assert.Equal(Step1, Stored());
		Next(Step2, Step3, Step4, FightStep1);
		Assert.Equal("BattleField", Application.loadedLevelName);
		Assert.True(PlayerIONetwork.Instance.IsTrain);

		Scene("BattleField");
		Assert.Equal(ActivateStep, Stored());
		Assert.True(_beforeFight.activeSelf);
		Send("mechActivated", FightStep2);
		Assert.False(_beforeFight.activeSelf);
		Next(DelayStep1);
		// At 0.02 s per frame, the step is still DelayStep1 after 2.8 s and has moved on by 3.2 s.
		World.Frames(140);
		Assert.Equal(DelayStep1, Stored());
		World.Frames(20);
		Assert.Equal(FightStep3, Stored());
		Next(DelayStep2);
		Send("botHealthLess90", FightStep4);
		Next(FightStep5, DelayStep3);
		var clearedBars = new List<WeaponSlot>();
		EventDispatcher.Instance.AddEventHandler("reloadingBarChanged", a => clearedBars.Add(((ReloadingBarChangedEventArgs)a).GetSlot()));
		var ends = World.Record("endGame");
		// The first kill leaves DelayStep3 stored in that frame; FightStep10 appears only after
		// 160 frames, or 3.2 s.
		Send("botHealthLess0", DelayStep3);
		// A later bullet on the dead bot does not end the fight again.
		Send("botHealthLess0", FightStep10, 160);
		Assert.Single(ends);
		Assert.Equal(new[] { WeaponSlot.Left, WeaponSlot.Right }, clearedBars);
		Next(FightStep11);
		Send("retreatButtonClicked", Step5);

		// The battle's retreat loads the Hangar; each later practice fight goes and comes back the same way.
		var fights = new[] { FightStep6, FightStep7, DelayStep4, Step6, FightStep12, FightStep8, DelayStep5, Step7, FightStep13, FightStep9, DelayStep6, Step8 };
		// Three rounds of four steps: the Hangar click, the step on BattleField load, the next
		// click, and the step after the bot dies.
		for (int i = 0; i < fights.Length; i += 4)
		{
			Scene("Hangar");
			Next(fights[i]);
			Scene("BattleField");
			Assert.Equal(fights[i + 1], Stored());
			Next(fights[i + 2]);
			Send("botHealthLess0", fights[i + 3]);
		}
		Scene("Hangar");
		// At the end, clicks keep NoTutorial stored.
		Next(NoTutorial, NoTutorial);

		var saved = BigDB.Tables["PlayerObjects"][PlayerIONetwork.Instance.Client.ConnectUserId].GetObject("TutorialTrain");
		foreach (var train in new[] { TrainHandler.PowerUpTrainCompleted, TrainHandler.CanonTrainCompleted, TrainHandler.RocketLauncherTrainCompleted, TrainHandler.TutorialCompleted })
		{
			Assert.True(saved.GetBool(train));
		}
	}

	[Theory]
	[InlineData(Step3, "Hangar", Step2)]
	[InlineData(FightStep8, "BattleField", NoTutorial)]
	[InlineData(Step1, "BattleField", NoTutorial)]
	[InlineData(FightStep12, "Hangar", NoTutorial)]
	public void ResumedStepIsRemapped(TutorialSteps stored, string level, TutorialSteps expected)
	{
		World.SignIn();
		PlayerPrefs.SetInt("TutorialStep", (int)stored);
		// Loading the scene remaps the stored step, for example Step3 in the Hangar back to Step2.
		Scene(level);
		Assert.Equal(expected, Stored());
	}

	[Fact]
	public void FinishedTrainingStartsWithNoTutorial()
	{
		var player = World.SignIn();
		player.TutorialTrain[TrainHandler.TutorialCompleted] = true;
		Scene("Hangar");
		Assert.Equal(NoTutorial, Stored());
		Next(NoTutorial);
	}

	[Fact]
	public void SkipSavesThePlayerAndReturnsToTheHangar()
	{
		World.SignIn();
		PlayerPrefs.SetInt("TutorialStep", (int)FightStep1);
		Scene("BattleField");
		World.Add<SkipTutorialButton>("SkipButton").SendMessage("OnClick");

		Assert.Equal(NoTutorial, Stored());
		Assert.Equal("Hangar", Application.loadedLevelName);
		var saved = BigDB.Tables["PlayerObjects"][PlayerIONetwork.Instance.Client.ConnectUserId];
		Assert.True(saved.GetObject("TutorialTrain").GetBool(TrainHandler.TutorialCompleted));
	}

	[Theory]
	[InlineData("OnPowerUpTrain", FightStep7)]
	[InlineData("OnCanonTrain", FightStep8)]
	[InlineData("OnRocketLauncherTrain", FightStep9)]
	public void PracticeFightFromTheMenuRunsItsScriptedFight(string button, TutorialSteps expected)
	{
		World.SignIn();
		PlayerPrefs.SetInt("TutorialStep", (int)NoTutorial);
		// The message names the TrainHandler handler; the level switches at once, before Scene
		// adds the tutorial objects.
		World.Add<TrainHandler>("TrainHandler").SendMessage(button);
		Assert.Equal("BattleField", Application.loadedLevelName);
		Scene("BattleField");
		Assert.Equal(expected, Stored());
	}
}
