/*
 * Runs the level-select screen inside the GSM LevelSelect state. On entry it sets a 4x8 grid with
 * background cells and listens for level buttons and keys. Choosing a level passes it to StateGame
 * and slides into the Game state; going back slides out and pops the state. On first boot, and in
 * generated play, the screen passes straight through to Game. _InState guards every transition,
 * and it is cleared before each animation so one input starts at most one.
 */
using System.Collections.Generic;

using UnityEngine;

public class StateLevelSelect : MonoSingleton<StateLevelSelect>
{
	private IntVector2 _GridSize = new IntVector2( 4, 8 );

	public LevelButtons _LevelButtons = null;

	private bool _InState = false;

	public GameObject _btn_back = null;

	/// <summary>
	/// Rows 0 to 6 are excluded whole, plus (0,7), which leaves (1,7), (2,7) and (3,7) visible.
	/// </summary>
	private HashSet<IntVector2> _IgnoreList;

	[HideInInspector]
	public bool skip_init_animation = false;
	
	void Awake()
	{				
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventEnter += new Delegates.VoidDelegate( OnLevelSelectEnter ); 
		// Regaining focus reuses the enter handler, so coming back from Game reapplies the grid
		// unless the skip flag is set.
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventGainedFocus += new Delegates.VoidDelegate( OnLevelSelectEnter ); 
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventUpdate += new Delegates.VoidDelegate( OnLevelSelectUpdate );
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventExit += new Delegates.VoidDelegate( OnLevelSelectExit );
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventLostFocus += new Delegates.VoidDelegate( OnLevelSelectExit );
		
		_LevelButtons.EventLevelButtonPressed += new Delegates.IntDelegate( OnLevelButtonPressed );

		_IgnoreList = new HashSet<IntVector2>();
		IgnoreRow( 0 );
		IgnoreRow( 1 );
		IgnoreRow( 2 );
		IgnoreRow( 3 );
		IgnoreRow( 4 );
		IgnoreRow( 5 );
		IgnoreRow( 6 );
		_IgnoreList.Add( new IntVector2( 0, _GridSize.y - 1 ) );
	}

	private void IgnoreRow( int row )
	{
		for( int i = 0; i < _GridSize.x; i++ )
		{
			_IgnoreList.Add( new IntVector2( i, row ) );
		}
	}


	
	private void OnLevelSelectEnter()
	{
		// On first boot _InState stays false. The update handler then pushes Game directly.
		if( MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot() )
		{ return; }

		_InState = true;

		// Generated play and returns flagged by StateGame skip the grid, background and intro
		// animation. The skip flag is cleared, so it applies to one entry only.
		if( MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Generate
			|| skip_init_animation )
		{ 
			skip_init_animation = false;
			return; 
		}

		MonoSingleton<StateGame>.Instance.SetGridSize( _GridSize );

		MonoSingleton<BackgroundView>.Instance.PlaceCells( _IgnoreList, BackgroundView.CellPadding.Horizontal );

		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.None, false, null );
	}

	private void OnLevelSelectUpdate()
	{

		if( MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot() )
		{
			MonoSingleton<GSM>.Instance.PushState( GSM.GameState.Game );
			return;
		}

		if( !_InState )
		{ return; }

		// Generated play has no level to pick, so it goes straight into Game.
		if( MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Generate )
		{
			MonoSingleton<GSM>.Instance.PushState( GSM.GameState.Game );
			return;
		}

		//Keyboard
		
		if( Input.GetKeyDown( KeyCode.Return ) ||
			Input.GetKeyDown( KeyCode.RightArrow ) )
		{
			AnimateToGame();
			
		}
		
		if( Input.GetKeyDown( KeyCode.Escape ) ||
			Input.GetKeyDown( KeyCode.LeftArrow ) )
		{
			// Escape or Left reuses the back button by calling its OnClick by name.
			_btn_back.SendMessage( "OnClick" );
		}	
	}

	private void OnLevelSelectExit()
	{

	}

	
	private void BackPressed()
	{
		if( _InState )
		{
			AnimatePopState();
		}
	}

	private void OnLevelButtonPressed( int a_levelID )
	{
		if( _InState )
		{
			// Records the chosen level before animating. StateGame.SetLevel resets out-of-range
			// indices to 0.
			MonoSingleton<StateGame>.Instance.SetLevel( a_levelID );
			
			AnimateToGame();
		}
	}

	

	private void AnimateToGame()
	{
		if( !_InState ) return;
		// Cleared first so that repeated input during the slide is ignored.
		_InState = false;

		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Left, true, EnterGame );
	}
	
	private void EnterGame()
	{
		// Completion callback: moves the view to the world point for screen offset (2,0), then
		// pushes Game.
		Vector3 pos = MonoSingleton<Grid>.Instance.ScreenToWorld( new Vector3( 2, 0, 0 ) );
		MonoSingleton<GameView>.Instance.SetPosition( pos );
		MonoSingleton<GSM>.Instance.PushState( GSM.GameState.Game );	
	}

	private void AnimatePopState()
	{
		if( !_InState ) return;
		_InState = false;

		MonoSingleton<GameView>.Instance.Animate( GameView.AnimateDir.Right, true, EnterStage );
	}

	private void EnterStage()
	{
		// Moves the view to the world point for screen offset (-2,0), then pops back to the
		// previous GSM state.
		Vector3 pos = MonoSingleton<Grid>.Instance.ScreenToWorld( new Vector3( -2, 0, 0 ) );
		MonoSingleton<GameView>.Instance.SetPosition( pos );
		MonoSingleton<GSM>.Instance.PopState();
	}


}
