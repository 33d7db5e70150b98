/*
 * Runs play inside the GSM Game state through its own small stack of stages, one EventState per
 * GameStage. The flow is load a board, wait for the intro animation, play until the grid is
 * complete, then record progress. After that it goes to the next level, to a reward sequence when
 * a whole stage has just been finished, or back to stage select. Stage handlers never switch
 * stages directly. PushState only queues a request, and OnGameUpdate applies it after the current
 * stage's update has run. Boards come from GSM progression, OnlineManager progression or
 * Generation, depending on gameType.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class StateGame : MonoSingleton<StateGame>
{
	public event Delegates.VoidDelegate EventLevelLoaded;
	public event Delegates.VoidDelegate EventLevelLoadedRewardTryte;
	public event Delegates.VoidDelegate EventLevelLoaded1;
	public event Delegates.VoidDelegate EventLevelLoaded2;
	public event Delegates.VoidDelegate EventEndingLevelEnter;

	public enum GameStage
	{
		InitLevel,
		WithinLevel,
		EndingLevel,
		InitRewardTryte,
		WithinRewardTryte,
		EndingRewardTryte,

		GameStageCount
	}

	public enum GameType
	{
		Stage,
		Generate,
		Daily
	}

	/// <summary>
	/// Level count that completes a stage, and the level cap for generated play.
	/// </summary>
	public const int MAX_STAGE_LEVEL = 25;

	public GameType gameType = GameType.Stage;

	public bool IsRewardingTryte{ get{ return _IsRewardingTryte; } }

	/// <summary>
	/// Smallest side allowed by the two-argument SetGridSize.
	/// </summary>
	private const int MIN_GRID = 3;

	private FiniteStateMachine _FSM;

	private bool _FirstGameUpdate = true;

	/// <summary>
	/// Deferred stage change: set by PushState and consumed in OnGameUpdate after FSMUpdate.
	/// </summary>
	private bool _IsChangingState = false;
	private FSMState _StateToChange;

	private int _SelectedStage = 0;
	private int _SelectedLevel = 0;

	private BoardLayout _CurrBoard;

	private IntVector2 _GridSize = new IntVector2( 3, 3 );

	private EventState[] _EventStates;

	private bool _IsAnimating = false;
	private bool _IsRewardingTryte = false;

	/// <summary>
	/// Set on exit so the pending level-loaded coroutine stops before raising more events.
	/// </summary>
	private bool did_exit_game = false;

	private string _level_name = string.Empty;

	/// <summary>
	/// True from reward init until reward end; while it is set, SetPause will not pause.
	/// </summary>
	private bool _in_reward = false;

	public int SizeX{ get{ return _GridSize.x; } }
	public int SizeY{ get{ return _GridSize.y; } }

	public override void Init()
	{
		// Reads the board at the current stage and level indices, 0 and 0 unless SetStage or
		// SetLevel ran first, so SizeX and SizeY are valid before play starts.
		_CurrBoard = MonoSingleton<GSM>.Instance.progression[_SelectedStage][_SelectedLevel];

		_GridSize.x = _CurrBoard.size_x;
		_GridSize.y = _CurrBoard.size_y;
	}

	void Awake()
	{
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter += new Delegates.VoidDelegate( OnGameEnter ); 
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventUpdate += new Delegates.VoidDelegate( OnGameUpdate );
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit += new Delegates.VoidDelegate( OnGameExit );

		// One EventState per stage, named after its enum value; GameStageCount gives the array
		// length of 6.
		_EventStates = new EventState[(int)GameStage.GameStageCount];
		for( int i = 0; i < _EventStates.Length; i++ )
		{
			_EventStates[i] = new EventState( ((GameStage)i).ToString() );
		}
	}

	private void OnGameEnter()
	{
		_FirstGameUpdate = true;
		_IsAnimating = false;

		// Stage handlers are added on every entry to Game; OnGameExit calls CleanUpEvents on each
		// EventState.
		GetState( GameStage.InitLevel			).EventEnter += new Delegates.VoidDelegate( OnInitLevelEnter		);
		GetState( GameStage.InitLevel			).EventUpdate += new Delegates.VoidDelegate( OnInitLevelUpdate		);

		GetState( GameStage.WithinLevel			).EventEnter += new Delegates.VoidDelegate( OnWithinLevelEnter		);
		GetState( GameStage.WithinLevel			).EventUpdate += new Delegates.VoidDelegate( OnWithinLevelUpdate	);

		GetState( GameStage.EndingLevel			).EventEnter += new Delegates.VoidDelegate( OnEndingLevelEnter		);
		GetState( GameStage.EndingLevel			).EventUpdate += new Delegates.VoidDelegate( OnEndingLevelUpdate	);
		GetState( GameStage.EndingLevel			).EventExit += new Delegates.VoidDelegate( OnEndingLevelExit		);

		GetState( GameStage.InitRewardTryte		).EventEnter += new Delegates.VoidDelegate( OnInitRewardTryteEnter	);
		GetState( GameStage.InitRewardTryte		).EventUpdate += new Delegates.VoidDelegate( OnInitRewardTryteUpdate);

		GetState( GameStage.WithinRewardTryte	).EventEnter += new Delegates.VoidDelegate( OnWithinRewardEnter		);
		GetState( GameStage.WithinRewardTryte	).EventUpdate += new Delegates.VoidDelegate( OnWithinRewardUpdate	);

		GetState( GameStage.EndingRewardTryte	).EventEnter += new Delegates.VoidDelegate( OnEndingRewardEnter		);
		GetState( GameStage.EndingRewardTryte	).EventUpdate += new Delegates.VoidDelegate( OnEndingRewardUpdate	);
	}

	private void OnGameUpdate()
	{
		// The stage machine is rebuilt on the first update after each entry, starting at
		// InitLevel.
		if( _FirstGameUpdate )
		{
			_FirstGameUpdate = false;

			_FSM = new FiniteStateMachine();
			_FSM.NewState( GetState( GameStage.InitLevel ) );
		}

		_FSM.FSMUpdate();

		// Applies a queued change as a pop followed by a push, so the new stage replaces the
		// current one instead of stacking on top of it.
		if( _IsChangingState )
		{
			if( _StateToChange != null )
			{
				_FSM.PopState();
				_FSM.PushState( _StateToChange, new object[0] );
				_StateToChange = null;
			}
			_IsChangingState = false;
		}

		if( Input.GetKeyDown( KeyCode.Escape ) )
		{ SetPause(); }
	}
	
	private void OnGameExit()
	{
		did_exit_game = true;

		_FSM.PopState();

		foreach( EventState state in _EventStates )
		{
			state.CleanUpEvents();
		}

		_SelectedLevel = 0;
	}

	private void OnInitLevelEnter()
	{
		_level_name = string.Empty;
		// Builds the name from the stage_id plus a two-digit, 1-based level number: index 4 gives
		// "05", index 11 gives "12". Daily uses OnlineManager progression; every other type uses
		// GSM progression.
		string stage = (gameType == GameType.Daily ? MonoSingleton<OnlineManager>.Instance.progression : MonoSingleton<GSM>.Instance.progression)[MonoSingleton<StateGame>.Instance.GetCurrentStage()].stage_id;
		int level_at = GetCurrentLevel() + 1;
		string level = level_at.ToString();
		if( level_at < 10 )
		{ level = "0" + level; }
		_level_name = stage + " " + level;

		_CurrBoard = null;
		
		switch( gameType )
		{
		case GameType.Stage:
			_CurrBoard = MonoSingleton<GSM>.Instance.progression[_SelectedStage][_SelectedLevel];
			break;
		case GameType.Generate:
			// Bumping the seed before each generation makes every generated level differ from the
			// last one. The out flag is ignored.
			MonoSingleton<Generation>.Instance._Seed ++;
			bool junk;
			_CurrBoard = MonoSingleton<Generation>.Instance.GenerateGameBoard( out junk );
			break;
		case GameType.Daily:
			_CurrBoard = MonoSingleton<OnlineManager>.Instance.progression[_SelectedStage][_SelectedLevel];
			break;
		}

		// The grid takes its size from the chosen board before Grid and GameBoard are set up.
		_GridSize.x = _CurrBoard.size_x;
		_GridSize.y = _CurrBoard.size_y;

		MonoSingleton<Grid>.Instance.SetSizes( true );

		MonoSingleton<GameBoard>.Instance.InitLevel( _CurrBoard );

		if( EventLevelLoaded != null )
		{ EventLevelLoaded (); }
		
		// Staggers two more load events across later frames for listeners that need the first ones
		// to have run.
		StartCoroutine( WaitLevelLoadedEvents() );
	}

	IEnumerator WaitLevelLoadedEvents()
	{
		did_exit_game = false;

		// Two end-of-frame waits sit before each later event. Each event is skipped if Game was
		// exited in the meantime.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		if( did_exit_game )
		{ yield break; }

		if( EventLevelLoaded1 != null )
		{ EventLevelLoaded1 (); }

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		if( did_exit_game )
		{ yield break; }

		if( EventLevelLoaded2 != null )
		{ EventLevelLoaded2 (); }
	}

	private void OnInitLevelUpdate()
	{
		if( MonoSingleton<GameView>.Instance.IsInitAnimationFinished() )
		{ PushState( GameStage.WithinLevel ); }
	}

	private void OnWithinLevelEnter()
	{
		// mark the user as having made it past first boot
		MonoSingleton<PlayerPrefsManager>.Instance.SetNotFirstBoot();

		StartCoroutine( CollectGarbage() );
	}

	IEnumerator CollectGarbage()
	{

		// Waits 0.35 s and three frames after play begins before forcing a collection.
		yield return new WaitForSeconds( 0.35f );
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		System.GC.Collect();
	}

	private void OnWithinLevelUpdate()
	{
		// The stage switch to EndingLevel happens at the end of this same frame, so the progress
		// recording below runs once per solved board.
		if( MonoSingleton<GameBoard>.Instance.GridComplete() )
		{
			PushState( GameStage.EndingLevel );

			switch( gameType )
			{
			case GameType.Stage:
				// Progress is recorded only while the stage is still incomplete. When the
				// completed count reaches 25, the stage is marked done and the reward sequence is
				// armed. Generated play records nothing.
				if( !MonoSingleton<PlayerPrefsManager>.Instance.IsStageComplete( _SelectedStage ) )
				{
					MonoSingleton<PlayerPrefsManager>.Instance.SetLevelComplete( _SelectedStage, _SelectedLevel );
					
					int CountLevelsCompleteInStage = MonoSingleton<PlayerPrefsManager>.Instance.CountLevelsCompleteInStage( _SelectedStage );
					if( CountLevelsCompleteInStage >= MAX_STAGE_LEVEL )
					{
						MonoSingleton<PlayerPrefsManager>.Instance.SetStageComplete( _SelectedStage );
						_IsRewardingTryte = true;

						//Analytics
						OnlineManager.MixpanelEvent mp_event = new OnlineManager.MixpanelEvent();
						mp_event.name = "set_complete_stage";
						mp_event.properties = new Dictionary<string,object>();
						mp_event.properties.Add( "set", _SelectedStage.ToString() );
						MonoSingleton<OnlineManager>.Instance.SendEvent( mp_event );
					}
				}
				break;
			case GameType.Daily:
				if( !MonoSingleton<PlayerPrefsManager>.Instance.IsDailyStageComplete( _SelectedStage ) )
				{
					MonoSingleton<PlayerPrefsManager>.Instance.SetDailyLevelComplete( _SelectedStage, _SelectedLevel, true );
					
					int CountLevelsComplete = MonoSingleton<PlayerPrefsManager>.Instance.CountLevelsCompleteInDailyStage( _SelectedStage );
					if( CountLevelsComplete >= MAX_STAGE_LEVEL )
					{
						MonoSingleton<PlayerPrefsManager>.Instance.SetDailyStageComplete( _SelectedStage, true );
						_IsRewardingTryte = true;

						//Analytics
						OnlineManager.MixpanelEvent mp_event = new OnlineManager.MixpanelEvent();
						mp_event.name = "set_complete_daily";
						mp_event.properties = new Dictionary<string,object>();
						mp_event.properties.Add( "set", _SelectedStage.ToString() );
						MonoSingleton<OnlineManager>.Instance.SendEvent( mp_event );
					}
				}
				break;
			}
		}
	}

	private void OnEndingLevelEnter()
	{
		if( EventEndingLevelEnter != null )
		{ EventEndingLevelEnter (); }
	}

	private void OnEndingLevelUpdate()
	{
		// Both the ending animation and any running transition must finish before a choice is
		// made: reward first, then next level, then stage select.
		if( !MonoSingleton<GameView>.Instance.IsLevelEndingAnimationFinished() )
		{
			return;
		}
		
		if( _IsAnimating )
		{ return; }
	
		if( _IsRewardingTryte )
		{
			_IsRewardingTryte = false;
			PushState( GameStage.InitRewardTryte );
		}
		else if( HasNextLevel() )
		{
			// Advances the level index, then re-enters InitLevel, which loads the next board.
			_SelectedLevel ++;
			PushState( GameStage.InitLevel );
		}
		else
		{
			Debug.Log( "No levels left in stage!" );
			AnimateToStageSelect();
		}
	}

	private void OnEndingLevelExit()
	{
		// Resets this object's position and the animation guard, so the next level's ending can
		// animate again.
		transform.position = Vector3.zero;
		_IsAnimating = false;
	}

	private void OnInitRewardTryteEnter()
	{
		_in_reward = true;

		// The reward sequence has no board; listeners on EventLevelLoadedRewardTryte take over the
		// view.
		_CurrBoard = null;
		if( EventLevelLoadedRewardTryte != null )
		{ EventLevelLoadedRewardTryte (); }
	}

	private void OnInitRewardTryteUpdate()
	{
		if( MonoSingleton<GameView>.Instance.IsInitAnimationFinished() )
		{ PushState( GameStage.WithinRewardTryte ); }
	}

	private void OnWithinRewardEnter()
	{

	}

	private void OnWithinRewardUpdate()
	{
		if( MonoSingleton<GameView>.Instance.IsRewardAnimationComplete() )
		{
			PushState( GameStage.EndingRewardTryte );
		}
	}

	private void OnEndingRewardEnter()
	{
		
	}

	private void OnEndingRewardUpdate()
	{
		// AnimateToStageSelect sets _IsAnimating, so later updates return here without starting a
		// second animation.
		if( _IsAnimating )
		{ return; }

		_in_reward = false;

		AnimateToStageSelect();
	}

	/// <summary>
	/// Applies the size as given, with no minimum, and always animates.
	/// </summary>
	public void SetGridSize( IntVector2 size )
	{
		_GridSize = size;

		MonoSingleton<Grid>.Instance.SetSizes( true );
	}

	public void SetGridSize( IntVector2 size, bool animate )
	{
		_GridSize = size;

		// Either side below 3 resets both sides: (2,5) becomes (3,3).
		if( _GridSize.x < MIN_GRID || _GridSize.y < MIN_GRID )
		{
			_GridSize = new IntVector2( MIN_GRID, MIN_GRID );
			Debug.Log( "Seting min grid" );
		}
		
		MonoSingleton<Grid>.Instance.SetSizes( animate );
	}

	public void SetStage( int a_Stage )
	{
		_SelectedStage = a_Stage;
	}

	public void SetLevel( int level )
	{
		// Generate leaves levels at 0, so any requested level falls back to 0. An index past the
		// stage's level count is logged and also reset to 0.
		int levels = 0;
		switch( MonoSingleton<StateGame>.Instance.gameType )
		{
		case GameType.Stage:
			levels = MonoSingleton<GSM>.Instance.progression[_SelectedStage]._Levels.Length;
			break;
		case GameType.Daily:
			levels = MonoSingleton<OnlineManager>.Instance.progression[_SelectedStage]._Levels.Length;
			break;
		}

		if( level >= levels )
		{
			Debug.LogError( "Tried to set level out of range." );
			level = 0;
		}
		
		_SelectedLevel = level;
	}

	public int GetCurrentStage()
	{
		return _SelectedStage;
	}

	public int GetCurrentLevel()
	{
		return _SelectedLevel;
	}

	public string GetLevelName()
	{
		return _level_name;
	}

	public bool InReward()
	{
		return _in_reward;
	}
	
	public void SetPause()
	{
		if( !MonoSingleton<GSM>.Instance.IsPaused()
			&& MonoSingleton<GSM>.Instance.CurrentState() == MonoSingleton<GSM>.Instance[GSM.GameState.Game]
			&& !InReward() )
		{
			MonoSingleton<GSM>.Instance.PushState( GSM.GameState.Pause );
		}
	}

	public bool HasNextLevel()
	{
		int levels = 0;
		// Generated play allows MAX_STAGE_LEVEL levels; Stage and Daily count their stage's
		// levels.
		if( gameType == GameType.Generate )
		{
			levels = MAX_STAGE_LEVEL;
		}
		else
		{
			levels = (gameType == GameType.Daily ? MonoSingleton<OnlineManager>.Instance.progression : MonoSingleton<GSM>.Instance.progression)[_SelectedStage]._Levels.Length;
		}

		// Example: 25 levels and index 24 gives 25 < 25, which is false, so there is no next
		// level.
		return _SelectedLevel + 1 < levels;
	}

	public EventState GetState( GameStage a_State )
	{
		return _EventStates[(int)a_State];
	}

	public EventState CurrentState()
	{
		return (EventState)_FSM.Peek();
	}

	private void PushState( GameStage a_State )
	{
		// Only one stage change can be queued per frame; a second request is logged and dropped.
		if( _IsChangingState )
		{
			Debug.Log( "Tried to push/pop multiple states in one frame." );
			return;
		}
		
		_IsChangingState = true;
		_StateToChange = GetState( a_State );
	}

	private void AnimateToStageSelect()
	{
		// Guards against re-entry while the slide is in progress. OnEndingLevelExit and
		// OnGameEnter clear the guard.
		if( _IsAnimating ) return;
		_IsAnimating = true;

		Vector3 pos = MonoSingleton<Grid>.Instance.RightMostPosition;
		MonoSingleton<GameView>.Instance.Animate( pos, true, EnterStageSelect );
	}

	private void EnterStageSelect()
	{
		// The view is already in place, so the flag tells StateLevelSelect to skip its grid setup
		// and intro animation on the next enter. The call then pops two GSM states.
		MonoSingleton<GameView>.Instance.SetPosition( MonoSingleton<Grid>.Instance.LeftMostPosition );
		MonoSingleton<StateLevelSelect>.Instance.skip_init_animation = true;
		MonoSingleton<GSM>.Instance.PopState( 2 );
	}
}
