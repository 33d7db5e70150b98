/*
 * Tests the saved player state and the daily content with xUnit. Each test points
 * Application.persistentDataPath at a fresh temporary folder through Fresh. It then drives the
 * PlayerPrefsManager, TryteManager, ThemeManager, SerializeHelper or OnlineManager singletons, and
 * uses Reload to force values back from disk before asserting. Since Host.Reset empties the scene,
 * instances are fetched again through Prefs or MonoSingleton after each reset rather than held
 * across it. The daily-levels test builds the whole scene and polls frames until generation
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Saved progress and settings, trytes, and the daily themes and levels.</summary>
public class ProgressTests
{
	/// <summary>
	/// NewDir does not create the folder. Each call gives a distinct path under the system temp
	/// folder, so no two tests share saved files.
	/// </summary>
	static string NewDir()
	{
		return Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>Empties the scene and points the save folder at a_Dir.</summary>
	static void Fresh(string a_Dir)
	{
		// Host.Reset runs before the path changes, so no object from the previous test is left to
		// write into the new folder.
		Host.Reset();
		Application.persistentDataPath = a_Dir;
	}

	/// <summary>PlayerPrefs read again from disk: another folder first, then back.</summary>
	static void Reload(string a_Dir)
	{
		Application.persistentDataPath = NewDir();
		// The read against an empty folder is what makes PlayerPrefs drop the values it holds for
		// a_Dir. After Fresh switches back, later reads come from what reached disk.
		PlayerPrefs.HasKey("x");
		Fresh(a_Dir);
	}

	/// <summary>
	/// The instance is looked up on every access, so after Fresh or Reload this yields the one for
	/// the current scene.
	/// </summary>
	static PlayerPrefsManager Prefs { get { return MonoSingleton<PlayerPrefsManager>.Instance; } }

	[Fact]
	public void CompletionSurvivesReloadAndDailyResetLeavesMainProgress()
	{
		string dir = NewDir();
		Fresh(dir);
		Prefs.SetLevelComplete(0, 3);
		Prefs.SetLevelComplete(0, 24);
		Prefs.SetLevelComplete(0, 3);                           // twice counts once
		Prefs.SetLevelComplete(1, 0);
		Prefs.SetStageComplete(0);
		Prefs.SetDailyLevelComplete(0, 1, true);
		Prefs.SetDailyLevelComplete(2, 24, true);
		Prefs.SetDailyLevelComplete(2, 5, true);
		Prefs.SetDailyLevelComplete(2, 5, false);               // cleared again
		Prefs.SetDailyStageComplete(1, true);

		Reload(dir);
		// Stage 0 was given levels 3, 24 and 3 again, and the repeat is not counted, giving 2.
		Assert.Equal(2, Prefs.CountLevelsCompleteInStage(0));
		Assert.Equal(1, Prefs.CountLevelsCompleteInStage(1));
		Assert.Equal(0, Prefs.CountLevelsCompleteInStage(2));
		Assert.True(Prefs.IsStageComplete(0) && !Prefs.IsStageComplete(1));
		Assert.Equal(1, Prefs.CountLevelsCompleteInDailyStage(0));
		// Daily stage 2 had levels 24 and 5 set, then 5 set back to false, leaving 1.
		Assert.Equal(1, Prefs.CountLevelsCompleteInDailyStage(2));
		Assert.True(Prefs.IsDailyLevelComplete(2, 24) && !Prefs.IsDailyLevelComplete(2, 5));
		Assert.True(Prefs.IsDailyStageComplete(1));

		// Every daily stage below MAX_DAILY_STAGES must be cleared, while main-stage counts and
		// completion survive, checked after a further reload.
		Prefs.ResetDailyProgress();
		Reload(dir);
		for (int s = 0; s < OnlineManager.MAX_DAILY_STAGES; s++)
		{
			Assert.Equal(0, Prefs.CountLevelsCompleteInDailyStage(s));
			Assert.False(Prefs.IsDailyStageComplete(s));
		}
		Assert.Equal(2, Prefs.CountLevelsCompleteInStage(0));
		Assert.Equal(1, Prefs.CountLevelsCompleteInStage(1));
		Assert.True(Prefs.IsStageComplete(0));
	}

	[Fact]
	public void MuteSetsTheListenerVolumeAndIsKept()
	{
		string dir = NewDir();
		Fresh(dir);
		Prefs.SetMuted(true);
		// Muting writes AudioListener.volume at once (0 muted, 1 unmuted) as well as saving the
		// flag.
		Assert.Equal(0f, AudioListener.volume);
		Reload(dir);
		Assert.True(Prefs.IsMuted());
		Prefs.SetMuted(false);
		Assert.Equal(1f, AudioListener.volume);
		Reload(dir);
		Assert.False(Prefs.IsMuted());
	}

	[Fact]
	public void LoadDataFailsOnMissingOrCorruptFilesAndReadsWhatSaveDataWrote()
	{
		string dir = NewDir();
		Fresh(dir);
		ThemeList kept = new ThemeList();
		ThemeList loaded = kept;
		// A failed load returns false and leaves the ref argument on the caller's object, both for
		// a missing file and for truncated XML.
		Assert.False(SerializeHelper.LoadData("missing.xml", ref loaded));
		Assert.Same(kept, loaded);

		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "corrupt.xml"), "<ThemeList><_themes><GenTheme>");
		Assert.False(SerializeHelper.LoadData("corrupt.xml", ref loaded));
		Assert.Same(kept, loaded);

		ThemeList local = new ThemeList();
		local.InitLocalThemes();
		// The subfolder "sub" does not exist yet, so the test passes only if SaveData creates it.
		// The round trip compares the full serialized text and one field of theme 4.
		SerializeHelper.SaveData(local, Path.Combine("sub", "themes.xml"));
		Assert.True(SerializeHelper.LoadData(Path.Combine("sub", "themes.xml"), ref loaded));
		Assert.Equal(SerializeHelper.SerializeObject(local), SerializeHelper.SerializeObject(loaded));
		Assert.Equal(local._themes[4].size_max.y, loaded._themes[4].size_max.y);
	}

	static TryteCode LoadCode()
	{
		// The code table comes from the Data folder beside the test binaries, not from the save
		// folder.
		string path = Path.Combine(AppContext.BaseDirectory, "Data", "TryteCode.xml");
		return SerializeHelper.DeserializeObject<TryteCode>(File.ReadAllText(path));
	}

	static TryteManager NewTrytes(string a_Dir, TryteCode a_Code)
	{
		Fresh(a_Dir);
		// The table is assigned on the new component, and the returned Instance is expected to be
		// that component.
		new GameObject("TryteManager").AddComponent<TryteManager>().code = a_Code;
		return MonoSingleton<TryteManager>.Instance;
	}

	[Fact]
	public void TryteCountCapsAt999AndEveryCountHasAClueInTheTable()
	{
		TryteCode code = LoadCode();
		string dir = NewDir();
		TryteManager trytes = NewTrytes(dir, code);
		int raised = 0;
		trytes.EventTryteCountUpdated += () => raised++;
		trytes.AddTryte(20);
		trytes.AddTryte(999);                                   // the menu's code grants
		// 20 plus 999 is clamped to MAX_TRYTES, and the event fires once per AddTryte call, two in
		// all.
		Assert.Equal(TryteManager.MAX_TRYTES, trytes.GetTryteCount());
		Assert.Equal(2, raised);
		// Building a new manager on the same folder shows the count was saved.
		trytes = NewTrytes(dir, code);
		Assert.Equal(999, trytes.GetTryteCount());              // kept

		HashSet<int> specials = new HashSet<int>();
		// Every count from 0 up to the cap inclusive must map to a valid row of code._codes.
		for (int n = 0; n <= TryteManager.MAX_TRYTES; n++)
		{
			int id = trytes.GetTryteClueID(n);
			Assert.InRange(id, 0, code._codes.Length - 1);
			specials.Add(code._codes[id]._special_id);
		}
		for (int s = -1; s <= 14; s++)                          // every glyph kind the view draws
			Assert.Contains(s, specials);
	}

	[Fact]
	public void StagesUnlockByTrytesOrByFinishingThePreviousStage()
	{
		TryteCode code = LoadCode();
		GameProgression prog = ScriptableObject.CreateInstance<GameProgression>();
		prog._Stages = new Stage[3];
		for (int i = 0; i < 3; i++)
		{
			prog._Stages[i] = ScriptableObject.CreateInstance<Stage>();
			prog._Stages[i].reward_count = i + 1;              // 1, 2, 3
		}

		TryteManager trytes = NewTrytes(NewDir(), code);
		MonoSingleton<GSM>.Instance.progression = prog;
		int[] expected = { 1, 2, 2, 3, 3 };                     // stage 2 needs 1, stage 3 needs 1 + 2
		for (int count = 0; count < expected.Length; count++)
		{
			// The check runs before each AddTryte, so expected[count] is the answer at exactly
			// count trytes.
			Assert.Equal(expected[count], trytes.NumStagesUnlocked());
			trytes.AddTryte(1);
		}

		trytes = NewTrytes(NewDir(), code);
		MonoSingleton<GSM>.Instance.progression = prog;
		Prefs.SetStageComplete(1);                              // out of order: stage 1 still closes the list
		Assert.Equal(1, trytes.NumStagesUnlocked());
		// With stage 0 complete, stage 1 opens, and the already complete stage 1 opens stage 2, so
		// all three are open with no trytes.
		Prefs.SetStageComplete(0);
		Assert.Equal(3, trytes.NumStagesUnlocked());
	}

	[Fact]
	public void DailyThemesAndSetCountsFollowTheWeekday()
	{
		Fresh(NewDir());
		ThemeManager themes = MonoSingleton<ThemeManager>.Instance; // no saved list: the local one, saved
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "vecflo_theme_list.xml")));
		int[] sets = { 2, 2, 2, 1, 1, 3, 3 };
		for (int day = 0; day < 7; day++)
		{
			Assert.Equal(sets[day], themes.GetNumStagesForDay(day));
			// The same arguments must return the very same GenTheme instances, ordered by
			// non-decreasing reward_count.
			GenTheme[] today = themes.GetTodaysThemes(28022026 + day, 3, day);
			Assert.Equal(3, today.Length);
			for (int i = 0; i < today.Length; i++)
			{
				if (day <= 4) Assert.Equal(day, today[i].spawn_day);   // days 5 and 6 have none: any theme
				Assert.NotNull(today[i]);
				if (i > 0) Assert.True(today[i - 1].reward_count <= today[i].reward_count);
			}
			GenTheme[] again = themes.GetTodaysThemes(28022026 + day, 3, day);
			for (int i = 0; i < today.Length; i++) Assert.Same(today[i], again[i]);
		}
		Assert.Equal(sets[0], themes.GetNumStagesForDay(7));     // weeks wrap
	}

	/// <summary>A returning player's game on a_Dir enters the daily list; the levels once generated.</summary>
	static string DailyLevels(string a_Dir)
	{
		Fresh(a_Dir);
		// This makes the run take the returning player's path rather than the first boot.
		Prefs.SetNotFirstBoot();
		Scene.Build(a_Dir);
		Host.Wait(1f);
		MonoSingleton<GSM>.Instance.PushState(GSM.GameState.DailySelect);
		OnlineManager online = MonoSingleton<OnlineManager>.Instance;
		// At most 3000 frames with a 1 ms sleep each, so generation gets at least about three
		// seconds.
		for (int i = 0; i < 3000 && !online.generationComplete; i++) { Host.Step(); System.Threading.Thread.Sleep(1); }	// real HTTP needs real time
		Assert.True(online.generationComplete);
		StringBuilder sb = new StringBuilder();
		foreach (Stage stage in online.progression._Stages)
		{
			// Every daily stage must hold 25 levels. Each stage becomes one line of its stage_id
			// and level texts, so whole runs compare as strings.
			Assert.Equal(25, stage.LevelCount());
			sb.Append(stage.stage_id).Append(':');
			foreach (BoardLayout level in stage._Levels) sb.Append(' ').Append(RuleBoards.Text(level));
			sb.Append('\n');
		}
		return sb.ToString();
	}

	[Fact]
	public void DailyLevelsGenerateFromTheLocalThemesAndRepeatForTheDay()
	{
		// the stand-in server must be down (another run's may still be closing), so the local theme list is used
		bool listening = true;
		// Up to 20 probes. A successful connect waits half a second before the next, giving a
		// closing listener about ten seconds.
		for (int i = 0; i < 20 && listening; i++)
		{
			using (TcpClient probe = new TcpClient())
			{
				try { probe.Connect("127.0.0.1", 8000); System.Threading.Thread.Sleep(500); }
				catch (SocketException) { listening = false; }
			}
		}
		Assert.False(listening, "something listens on 127.0.0.1:8000");

		string dir = NewDir();
		string first = DailyLevels(dir);
		OnlineManager online = MonoSingleton<OnlineManager>.Instance;
		int day = online.GetTodaysDayID();
		// The stage count is the day's set count clamped to 1 through 3.
		Assert.Equal(Mathf.Clamp(MonoSingleton<ThemeManager>.Instance.GetNumStagesForDay(day), 1, 3), online.progression._Stages.Length);
		Assert.Equal(1, MonoSingleton<ThemeManager>.Instance.GetThemeListVersion());
		// The first stage's id must be the short day name followed by "A".
		Assert.StartsWith(OnlineManager.GetDayNameShort(day) + "A:", first);

		Assert.Equal(first, DailyLevels(dir));                  // restart, same date
		Assert.Equal(first, DailyLevels(NewDir()));             // another player, same date
	}
}
