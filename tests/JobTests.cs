/*
 * Each test gets its own GameFixture, which starts the game on a fresh save folder and lets the
 * menu come up. The test drives the game with keys, clicks and drags, then checks the state
 * machine, the saved prefs and the singletons. Many tests call Restart on the same folder
 * afterwards, to show that a setting or some progress was saved to disk. Dispose ends the host and
 * deletes the folder, so no test sees another's save.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using UnityEngine;
using Xunit;
using S = GSM.GameState;

/// <summary>One test per job of the game, played through the example's scene.</summary>
public sealed class JobTests : IDisposable
{
	/// <summary>
	/// A field initializer runs for each test, because xUnit makes a new class instance per test,
	/// so every test starts at the menu of a new game.
	/// </summary>
	readonly GameFixture g = new GameFixture();

	public void Dispose() { g.Dispose(); }

	[Fact]
	public void Start_MenuFirstBootGoesToLevelOne_EscapeQuits()
	{
		// No Returning call here, so this is a first boot with zero trytes.
		Assert.True(g.Is(S.Menu));
		Assert.False(StateMenu.Instance._btn_daily.activeInHierarchy);		// no trytes yet
		// On a first boot, Return goes straight into the first level, while the other tests use
		// Returning so that Return opens the stage list.
		g.Key(KeyCode.Return);
		g.WaitForBoard();
		Assert.Equal(0, GameFixture.Game.GetCurrentStage());
		Assert.Equal("1 01", GameFixture.Game.GetLevelName());

		// Restart keeps DataDir, so the menu shows again, and Escape there asks the host to quit.
		g.Restart();
		Assert.True(g.Is(S.Menu));
		g.Key(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void PlayLevel_SolvingMovesOnAndIsSaved()
	{
		g.Key(KeyCode.Return);
		g.WaitForBoard();
		g.SolveBoard();
		// The solved board must reach EndingLevel within one second, and then the next level's
		// board must come up.
		Assert.True(GameFixture.WaitFor(() => GameFixture.InStage(StateGame.GameStage.EndingLevel), 1f));
		g.WaitForBoard();
		Assert.Equal("1 02", GameFixture.Game.GetLevelName());
		// The new level starts with no drawn path.
		Assert.Equal(0, MonoSingleton<TargetManager>.Instance.GetPath(0).size);

		// After a restart, only stage 0 level 0 is marked complete.
		g.Restart();
		Assert.True(GameFixture.Prefs.IsLevelComplete(0, 0));
		Assert.False(GameFixture.Prefs.IsLevelComplete(0, 1));
	}

	[Fact]
	public void StageAndLevelSelect_ByKeysAndClicks()
	{
		// This is written before Returning restarts the game, so the list reads it back from the
		// save.
		GameFixture.Prefs.SetLevelComplete(0, 0);
		g.Returning();
		int slidesEnded = 0;
		// The handler is added after the restart, because GameView.Instance belongs to the rebuilt
		// scene.
		GameView.Instance.EventUIAnimationComplete += () => slidesEnded++;
		g.Key(KeyCode.Return, 1.5f);
		Assert.True(g.Is(S.StageSelect));
		Assert.Equal(2, slidesEnded);												// the menu's slide out, then the list's in
		g.Key(KeyCode.Return, 1.5f);												// stage 1 by key
		Assert.True(g.Is(S.LevelSelect));
		g.Key(KeyCode.Escape, 1.5f);
		Assert.True(g.Is(S.StageSelect));
		g.Click("1");																// stage 1 by click
		g.WaitForState(S.LevelSelect);
		LyneButtonLevel[] levels = UnityEngine.Object.FindObjectsOfType<LyneButtonLevel>();
		// A disabled bg_down marks a completed level, and level 02 is still open.
		Assert.False(levels.Single(b => b.GetComponentInChildren<UILabel>().text == "01").bg_down.enabled);		// completed: marked
		Assert.True(levels.Single(b => b.GetComponentInChildren<UILabel>().text == "02").bg_down.enabled);
		g.Click("05");
		g.WaitForBoard();
		Assert.Equal("1 05", GameFixture.Game.GetLevelName());
	}

	[Fact]
	public void GeneratedPlay_RandomPresetPlaysOnToAnotherLevel()
	{
		g.Returning();
		g.Key(KeyCode.Return, 1.5f);
		g.Click("Random0");
		g.WaitForBoard();
		Assert.Equal(StateGame.GameType.Generate, GameFixture.Game.gameType);
		// Generated levels count from 0, and solving one moves the count up by one.
		Assert.Equal(0, GameFixture.Game.GetCurrentLevel());
		g.SolveBoard();
		Assert.True(GameFixture.WaitFor(() => GameFixture.Game.GetCurrentLevel() == 1, 5f), Scene.Show());
		g.WaitForBoard();
		// The next generated level keeps the preset's 3x4 size.
		Assert.Equal(new[] { 3, 4 }, new[] { GameFixture.Game.SizeX, GameFixture.Game.SizeY });
		g.SolveBoard();
		Assert.True(GameFixture.WaitFor(() => GameFixture.Game.GetCurrentLevel() == 2, 5f), Scene.Show());
	}

	[Fact]
	public void Pause_ResumeLeaveAndMuteKept()
	{
		g.Returning();
		g.Key(KeyCode.Return, 1.5f);
		// Each Return goes one screen deeper: the stage list, then the level list, then the first
		// level.
		g.Key(KeyCode.Return, 1.5f);
		g.Key(KeyCode.Return);
		g.WaitForBoard();
		g.Key(KeyCode.Escape);
		Assert.True(g.Is(S.Pause));
		g.Click("Resume");
		Assert.True(g.Is(S.Game));
		PanelSlide pauseSlide = (PanelSlide)UnityEngine.Object.FindObjectOfType(typeof(PanelSlide));
		int hidden = 0;
		pauseSlide.EventHideAnimFinished += () => hidden++;
		// After this second Escape, the test expects no hide-finished event within half a second,
		// and the ReturnToMenu button must still be clickable.
		g.Key(KeyCode.Escape);														// again, while the pause still slides off
		Host.Wait(0.5f);
		Assert.Equal(0, hidden);
		g.Click("ReturnToMenu");
		g.WaitForState(S.LevelSelect);
		// Two Escapes go from the level list to the stage list and then to the menu.
		g.Key(KeyCode.Escape, 1.5f);
		g.Key(KeyCode.Escape, 1.5f);
		Assert.True(g.Is(S.Menu));
		g.Click("Mute");
		Assert.Equal(0f, AudioListener.volume);

		// The mute setting survives a restart.
		g.Restart();
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void FinishStage_RewardsTrytesAndUnlocks()
	{
		// Levels 0 to 23 are complete, so solving level 25 finishes the stage.
		for (int i = 0; i < 24; i++) GameFixture.Prefs.SetLevelComplete(0, i);
		g.Returning();
		Assert.Equal(1, GameFixture.Trytes.NumStagesUnlocked());
		g.Key(KeyCode.Return, 1.5f);
		g.Key(KeyCode.Return, 1.5f);
		g.Click("25");
		g.WaitForBoard();
		g.SolveBoard();
		// Finishing a stage takes longer to return to the stage list, so the wait is 15 seconds.
		g.WaitForState(S.StageSelect, 15f);
		// The player starts with no trytes, so the count equals this stage's reward.
		int reward = GameFixture.Gsm.progression[0].reward_count;
		Assert.Equal(reward, GameFixture.Trytes.GetTryteCount());

		g.Restart();
		Assert.Equal(reward, GameFixture.Trytes.GetTryteCount());
		Assert.True(StateMenu.Instance._label_tryte.gameObject.activeInHierarchy);	// the count shows from 1
		Assert.Equal(2, GameFixture.Trytes.NumStagesUnlocked());
		g.Key(KeyCode.Return, 1.5f);
		g.Click("2");																// stage 2 is listed
		g.WaitForState(S.LevelSelect);
		Assert.Equal(1, GameFixture.Game.GetCurrentStage());
	}

	[Fact]
	public void Daily_SetsForTodayFromTheServersThemeList()
	{
		// The themelist.xml next to the test assembly is served on port 8000.
		string themes = Path.Combine(Path.GetDirectoryName(typeof(LevelServer).Assembly.Location), "themelist.xml");
		HttpListener server = LevelServer.Start(8000, themes);
		try
		{
			// With two trytes, DownArrow leads to the daily list.
			g.Returning(2);
			g.Key(KeyCode.DownArrow);
			g.WaitForState(S.DailySelect);
			// the requests are real HTTP and frames run faster than real time: each frame gets a millisecond
			Assert.True(GameFixture.WaitFor(() => { System.Threading.Thread.Sleep(1); return OnlineManager.Instance.generationComplete; }, 120f), Scene.Show());
			// The first visit asks a question, and Escape leaves it.
			g.WaitForState(S.DailyQuestion);										// first visit
			g.Key(KeyCode.Escape);
			g.WaitForState(S.DailySelect);
			Host.Wait(1f);
			int today = OnlineManager.Instance.GetTodaysDayID();
			string day = OnlineManager.GetDayNameShort(today);
			int sets = OnlineManager.Instance.progression._Stages.Length;
			// Today's entry in _week_day_num_sets, clamped to 1..3, gives the number of sets; for
			// example, an entry of 5 gives 3 sets.
			Assert.Equal(Mathf.Clamp((int)XElement.Load(themes).Element("_week_day_num_sets").Elements().ElementAt(today), 1, 3), sets);
			for (int i = 0; i < sets; i++)
				Assert.Equal(day + (char)('A' + i), GameObject.Find("DailyStage" + i).GetComponent<StageButton>().label.text);
			string saved = Path.Combine(g.DataDir, ThemeManager._filename + ".xml");
			// The theme list saved in DataDir must carry the server's version.
			Assert.Equal((int)XElement.Load(themes).Element("_theme_list_version"), (int)XElement.Load(saved).Element("_theme_list_version"));
		}
		finally { server.Stop(); server.Close(); }
	}

	[Fact]
	public void Palette_SecondPaletteRecoloursAndIsKept()
	{
		// LeftArrow from the menu opens palette selection.
		g.Returning(5);
		GameView view = GameView.Instance;
		Assert.Same(view.avaliablePalettes[0], view.currentPalette);
		g.Key(KeyCode.LeftArrow, 1.5f);
		Assert.True(g.Is(S.PaletteSelect));
		g.Click(view.avaliablePalettes[1].name);
		Assert.Same(view.avaliablePalettes[1], view.currentPalette);

		g.Restart();
		// The check is by name, because a restart builds new palette objects.
		Assert.Equal(GameView.Instance.avaliablePalettes[1].name, GameView.Instance.currentPalette.name);
	}

	[Fact]
	public void TryteView_SelectingAnItemShowsItsName()
	{
		// Space from the menu opens the tryte view.
		g.Returning(50);
		g.Key(KeyCode.Space);
		g.WaitForState(S.TryteView);
		Host.Wait(0.5f);
		UILabel selected = StateTryteView.Instance.selected_label;
		string first = selected.text;
		g.Click("001");
		Assert.NotEqual(first, selected.text);
		// The selected label takes the clicked item's text.
		Assert.Equal(GameObject.Find("001").GetComponent<UILabel>().text, selected.text);
		g.Key(KeyCode.Escape);
		g.WaitForState(S.Menu);
	}

	[Fact]
	public void About_OpensAndComesBack()
	{
		g.Returning(5);
		g.Key(KeyCode.UpArrow, 1.5f);
		Assert.True(g.Is(S.About));
		g.Key(KeyCode.Escape, 1.5f);
		Assert.True(g.Is(S.Menu));
	}

	[Fact]
	public void TitleCodes_AddTrytes()
	{
		// On a first boot, this letter sequence gives 20 trytes, and the next one raises the count
		// to MAX_TRYTES.
		foreach (char c in "NNYYLLEE") g.Click(c.ToString());
		Assert.Equal(20, GameFixture.Trytes.GetTryteCount());
		foreach (char c in "LYNEYNYNENYL") g.Click(c.ToString());
		Assert.Equal(TryteManager.MAX_TRYTES, GameFixture.Trytes.GetTryteCount());
	}

	[Fact]
	public void Music_NotePerCellTouched_SilentWhenMuted()
	{
		g.Key(KeyCode.Return);
		g.WaitForBoard();
		AudioController.Played.Clear();
		// The test drags the first three cells of the first colour line in the solver's solution
		// and expects one note per cell.
		Scene.Drag(Solver.Solve(GameFixture.BoardOnScreen()).First(l => l != null).Take(3));	// a line, in part
		Assert.Equal(3, AudioController.Played.Count(id => id.StartsWith("note_")));
		g.Key(KeyCode.Escape);
		// Mute can also be pressed from the pause screen.
		g.Click("Mute");															// from the pause
		Assert.Equal(0f, AudioListener.volume);
	}
}
