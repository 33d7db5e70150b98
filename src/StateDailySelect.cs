/*
 * Runs the daily-select screen inside the GSM DailySelect state. On entering or regaining focus it
 * switches StateGame to daily play at stage 0, sets a 4x8 grid and lays out the background cells.
 * Each update waits for OnlineManager generation to finish before it reads any keys. Every way out
 * clears _InState and then starts a GameView animation, and the animation's completion callback
 * moves the view and pushes or pops a GSM state.
 */
using System.Collections.Generic;

using UnityEngine;

public class StateDailySelect : MonoSingleton<StateDailySelect>
{
	public event Delegates.VoidDelegate EventStartedAnimatingToMenu;

	public GameObject _btn_back = null;
	public GameObject _btn_question = null;

	/// <summary>
	/// 4 columns by 8 rows. IgnoreRow reads x, so each ignored row adds 4 cells.
	/// </summary>
	private IntVector2 _GridSize = new IntVector2( 4, 8 );

	private bool _InState = false;

	/// <summary>
	/// Cells left out of background placement: all of rows 0 to 6 plus (0,7) and (3,7), which
	/// leaves only (1,7) and (2,7) of the 32 cells.
	/// </summary>
	private HashSet<IntVector2> _IgnoreList;

	public override void Init()
	{
		// Enter and regained focus share one handler, so returning from a pushed screen redoes the
		// daily setup. Exit and lost focus likewise share one handler.
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += new Delegates.VoidDelegate( OnDailyEnter );
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventGainedFocus += new Delegates.VoidDelegate( OnDailyEnter );
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventUpdate += new Delegates.VoidDelegate( OnDailyUpdate );
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventExit += new Delegates.VoidDelegate( OnDailyExit );
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventLostFocus += new Delegates.VoidDelegate( OnDailyExit );

		_IgnoreList = new HashSet<IntVector2>();
		IgnoreRow( 0 );
		IgnoreRow( 1 );
		IgnoreRow( 2 );
		IgnoreRow( 3 );
		IgnoreRow( 4 );
		IgnoreRow( 5 );
		IgnoreRow( 6 );
		_IgnoreList.Add( new IntVector2( 0, 7 ) );
		_IgnoreList.Add( new IntVector2( 3, 7 ) );
	}

	private void IgnoreRow( int row )
	{
		for( int i = 0; i < _GridSize.x; i++ )
		{
			_IgnoreList.Add( new IntVector2( i, row ) );
		}
	}

	private void OnDailyEnter()
	{
		_InState = true;

		MonoSingleton<StateGame>.Instance.SetStage( 0 );
		MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Daily;
		MonoSingleton<StateGame>.Instance.SetGridSize( _GridSize );
		MonoSingleton<BackgroundView>.Instance.PlaceCells( _IgnoreList, BackgroundView.CellPadding.Both );
		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.None, false, null );
	}

	private void OnDailyUpdate()
	{
		if( !MonoSingleton<OnlineManager>.Instance.generationComplete )
		{ return; }

		// On the first daily visit, input is switched off and the view animates up into the daily
		// question screen. The flag is cleared straight after, so this runs once.
		if( MonoSingleton<PlayerPrefsManager>.Instance.IsFirstDaily() )
		{
			_InState = false;
			MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Up, true, EnterDailyQuestion );
			MonoSingleton<PlayerPrefsManager>.Instance.SetNotFirstDaily();
		}

		if( !_InState )
		{ return; }

		// The keys reuse the on-screen buttons by calling their OnClick by name. Escape or Up acts
		// as back, Down as question, and Return or Right goes to level select.
		if( Input.GetKeyDown( KeyCode.Escape )
			|| Input.GetKeyDown( KeyCode.UpArrow ) )
		{
			_btn_back.SendMessage( "OnClick" );
		}

		if( Input.GetKeyDown( KeyCode.DownArrow ) )
		{
			_btn_question.SendMessage( "OnClick" );
		}

		if( Input.GetKeyDown( KeyCode.Return )
			|| Input.GetKeyDown( KeyCode.RightArrow ) )
		{
			AnimateToLevelSelect();
		}
	}

	private void OnDailyExit()
	{
		_InState = false;
	}
	
	private void BackPressed()
	{
		if( _InState && MonoSingleton<OnlineManager>.Instance.generationComplete )
		{
			AnimateToMain();
		}
	}

	private void QuestionPressed()
	{
		if( _InState && MonoSingleton<OnlineManager>.Instance.generationComplete )
		{
			AnimateToDailyQuestion();
		}
	}

	private void AnimateToMain()
	{
		if( !MonoSingleton<OnlineManager>.Instance.generationComplete )
		{ return; }

		if( !_InState )
		{ return; }

		if( EventStartedAnimatingToMenu != null )
		{
			EventStartedAnimatingToMenu();
		}
		// Cleared before animating so that key presses or button calls during the animation fail
		// the guards above.
		_InState = false;
		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Down, true, EnterMain );
	}

	/// <summary>
	/// Animation callback: places the view at the world point for screen offset (0,2), then pops
	/// back to the previous GSM state.
	/// </summary>
	private void EnterMain()
	{
		Vector3 pos = MonoSingleton<Grid>.Instance.ScreenToWorld( new Vector3( 0, 2, 0 ) );
		MonoSingleton<GameView>.Instance.SetPosition( pos );
		MonoSingleton<GSM>.Instance.PopState();
	}

	public void AnimateToLevelSelect()
	{
		if( !MonoSingleton<OnlineManager>.Instance.generationComplete )
		{ return; }

		if( !_InState )
		{ return; }

		_InState = false;
		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Left, true, EnterLevelSelect );
	}

	private void EnterLevelSelect()
	{
		Vector3 pos = MonoSingleton<Grid>.Instance.ScreenToWorld( new Vector3( 2, 0, 0 ) );
		MonoSingleton<GameView>.Instance.SetPosition( pos );
		MonoSingleton<GSM>.Instance.PushState( GSM.GameState.LevelSelect );
	}

	private void AnimateToDailyQuestion()
	{
		if( !MonoSingleton<OnlineManager>.Instance.generationComplete )
		{ return; }

		if( !_InState )
		{ return; }

		_InState = false;
		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Up, true, EnterDailyQuestion );
	}

	private void EnterDailyQuestion()
	{
		Vector3 pos = MonoSingleton<Grid>.Instance.ScreenToWorld( new Vector3( 0, -2, 0 ) );
		MonoSingleton<GameView>.Instance.SetPosition( pos );
		MonoSingleton<GSM>.Instance.PushState( GSM.GameState.DailyQuestion );
	}
}
