/*
 * Tests the game state stack by hooking a logger to every event of every state and comparing the
 * log after each action. LoggedGsm gives each test a fresh scene and save folder. Take returns and
 * clears the log, so each assertion covers only the events since the previous Take. The last test
 * drives FiniteStateMachine and EventState directly, without GSM.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The state stack: GSM over FiniteStateMachine and EventState.</summary>
public class StateTests
{
	/// <summary>
	/// Every GameState value, so LoggedGsm watches all states, not only those a test pushes.
	/// </summary>
	static readonly GSM.GameState[] All = (GSM.GameState[])Enum.GetValues(typeof(GSM.GameState));

	/// <summary>A bare GSM (no scene) whose states log every event as "State.Event".</summary>
	static GSM LoggedGsm(List<string> log)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));
		GSM gsm = new GameObject("GSM").AddComponent<GSM>();
		foreach (GSM.GameState s in All)
			Watch(gsm[s], s.ToString(), log);
		return gsm;
	}

	static void Watch(EventState state, string name, List<string> log)
	{
		state.EventEnter += () => log.Add(name + ".Enter");
		state.EventExit += () => log.Add(name + ".Exit");
		state.EventUpdate += () => log.Add(name + ".Update");
		state.EventUnfocusedUpdate += () => log.Add(name + ".Unfocused");
		state.EventGainedFocus += () => log.Add(name + ".GainedFocus");
		state.EventLostFocus += () => log.Add(name + ".LostFocus");
	}

	static string Take(List<string> log)
	{
		// Entries are joined by single spaces in firing order, and an empty log gives "".
		string s = string.Join(" ", log);
		log.Clear();
		return s;
	}

	[Fact]
	public void PushAndPopHandFocusDownAndUpTheStack()
	{
		List<string> log = new List<string>();
		GSM gsm = LoggedGsm(log);
		gsm.PushState(GSM.GameState.Menu);
		Assert.Equal("Menu.Enter", Take(log));

		gsm.PushState(GSM.GameState.StageSelect);
		Assert.Equal("Menu.LostFocus StageSelect.Enter", Take(log));
		// Pushing a state already on the stack fires nothing, whether it is the top or lower down.
		gsm.PushState(GSM.GameState.StageSelect);                // already on the stack
		gsm.PushState(GSM.GameState.Menu);
		Assert.Equal("", Take(log));

		gsm.PushState(GSM.GameState.LevelSelect);
		gsm.PushState(GSM.GameState.Game);
		gsm.PushState(GSM.GameState.Pause);
		Assert.True(gsm.IsPaused());
		Take(log);
		gsm.PopState();
		// Exit fires on the old top before GainedFocus on the new one.
		Assert.Equal("Pause.Exit Game.GainedFocus", Take(log));
		Assert.False(gsm.IsPaused());

		gsm.PopState(2);                                        // play to the stage list
		// States are popped one at a time, and each new top gains focus before it too exits.
		Assert.Equal("Game.Exit LevelSelect.GainedFocus LevelSelect.Exit StageSelect.GainedFocus", Take(log));
		Assert.Same(gsm[GSM.GameState.StageSelect], gsm.CurrentState());

		gsm.PopState(3);                                        // past the bottom: stops there
		Assert.Equal("StageSelect.Exit Menu.GainedFocus Menu.Exit", Take(log));
		Assert.Null(gsm.CurrentState());
	}

	[Fact]
	public void EachFrameUpdatesTheTopAndUnfocusedUpdatesTheRest()
	{
		List<string> log = new List<string>();
		GSM gsm = LoggedGsm(log);
		// Entering and the first Update happen in the same frame.
		Host.Step();                                            // the first frame enters Menu
		Assert.Equal("Menu.Enter Menu.Update", Take(log));

		gsm.PushState(GSM.GameState.DailySelect);
		gsm.PushState(GSM.GameState.DailyQuestion);
		Take(log);
		Host.Step();
		// Unfocused updates go from just below the top downward, before the top's own Update.
		Assert.Equal("DailySelect.Unfocused Menu.Unfocused DailyQuestion.Update", Take(log));

		// a handler pops during the unfocused pass: Menu, now the top, is not told it is unfocused
		gsm[GSM.GameState.DailySelect].EventUnfocusedUpdate += () => gsm.PopState(2);
		Host.Step();
		Assert.Equal("DailySelect.Unfocused DailyQuestion.Exit DailySelect.GainedFocus DailySelect.Exit Menu.GainedFocus Menu.Update", Take(log));
	}

	[Fact]
	public void NewStateReplacesTheStackAndCleanUpEventsDropsHandlers()
	{
		List<string> log = new List<string>();
		EventState a = new EventState("A"), b = new EventState("B"), c = new EventState("C");
		Watch(a, "A", log); Watch(b, "B", log); Watch(c, "C", log);
		FiniteStateMachine fsm = new FiniteStateMachine();
		fsm.PopState();                                         // empty: nothing happens
		Assert.Null(fsm.Peek());

		fsm.PushState(a, new object[0]);
		fsm.PushState(b, new object[0]);
		Take(log);
		fsm.NewState(c);                                        // StateGame's stage changes
		Assert.Equal("B.Exit A.Exit C.Enter", Take(log));
		Assert.Same(c, fsm.Peek());
		fsm.PopState();
		Assert.Null(fsm.Peek());

		// a loses its handlers, so its events no longer log while b's still do. The C.Exit
		// expected below comes from the earlier pop, which no Take has cleared.
		a.CleanUpEvents();
		fsm.PushState(a, new object[0]);
		fsm.FSMUpdate();
		fsm.PushState(b, new object[0]);
		fsm.FSMUnfocusedUpdate();
		fsm.PopState();
		fsm.PopState();
		Assert.Equal("C.Exit B.Enter B.Exit", Take(log));     // only C's exit and B's own events
	}
}
