using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StatePause
//		This class takes care of pausing the game. It manages the input of the
//		pause menu on its own: resuming, muting and returning to the menu.
//------------------------------------------------------------------------------
public
class StatePause : MonoSingleton<StatePause>
{
#region SERIALIZED MEMBERS

	// REFERENCES
		public GameObject _button_mute;					// a temporary button to mute the game
		public UIMeshMute _mute_mesh;						// temp mesh

#endregion

#region MEMBERS

	bool _in_state;			// i.e. are we currently in the pause?
	IntVector2 _PauseGridSize = new IntVector2(4,8);
	
#endregion

#region PROPERTIES

	// HACK
	public
	IntVector2 PauseGridSize { get { return _PauseGridSize; } }
	
#endregion

#region MONOBEHAVIOUR METHODS

	void Awake()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[GSM.GameState.Pause].EventEnter		+= OnPauseEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.Pause].EventGainedFocus	+= OnPauseEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.Pause].EventUpdate		+= OnPauseUpdate;
			MonoSingleton<GSM>.Instance[GSM.GameState.Pause].EventExit		+= OnPauseExit;
			MonoSingleton<GSM>.Instance[GSM.GameState.Pause].EventLostFocus	+= OnPauseExit;

	}
	
	void OnPauseEnter( ) 
	{ 
		_in_state = true; 
		
		if(_mute_mesh != null)
		{
			_mute_mesh.alpha_override = MonoSingleton<PlayerPrefsManager>.Instance.IsMuted() ? 0.3f : 1.0f;
			_mute_mesh.MarkAsChanged();
		}
	}
	void OnPauseUpdate( ) 
	{ 
		// Escape resumes; Resume pops only while GSM reports paused, so a stray press does nothing
		// otherwise.
		if(Input.GetKeyDown(KeyCode.Escape))
			Resume();
	}
	void OnPauseExit( ) { _in_state = false; }

	// MUTE
	public
	void OnMutePressed()
	{
		MonoSingleton<PlayerPrefsManager>.Instance.SetMuted(!MonoSingleton<PlayerPrefsManager>.Instance.IsMuted());
		if(_mute_mesh != null)
		{
			_mute_mesh.alpha_override = MonoSingleton<PlayerPrefsManager>.Instance.IsMuted() ? 0.3f : 1.0f;
			_mute_mesh.MarkAsChanged();
		}
	}
	
#endregion

	public
	void Resume() 
	{
		if(MonoSingleton<GSM>.Instance.IsPaused())
			MonoSingleton<GSM>.Instance.PopState();
	}
	
	void ReturnToMenu( ) 
	{ 
		
		if(!_in_state)	// key press while main game is waiting for user input to go to the next level
			return;
		
		// abort if we're not paused
		if(!MonoSingleton<GSM>.Instance.IsPaused())
			return;
		
		// Clearing the flag first keeps a second press from queueing another return.
		_in_state = false;
			
		Vector3 nextPos = MonoSingleton<Grid>.Instance.RightMostPosition;
		MonoSingleton<GameView>.Instance.Animate(nextPos, true, EnterMenu);
		
		// Pause is popped right away so the game state underneath is on top when EnterMenu runs
		// after the animation.
		MonoSingleton<GSM>.Instance.PopState();	// continue the game
	}

	void EnterMenu()
	{
		Vector3 nextPos = MonoSingleton<Grid>.Instance.LeftMostPosition;
		
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);

		// Generated games sit one state deeper than stage or daily games, so two states are popped
		// to reach the menu; other game types pop nothing here.
		switch(MonoSingleton<StateGame>.Instance.gameType)
		{
			case StateGame.GameType.Stage:
			case StateGame.GameType.Daily:
				MonoSingleton<GSM>.Instance.PopState();
				break;
			case StateGame.GameType.Generate:
				MonoSingleton<GSM>.Instance.PopState(2);
				break;
		}
		
	}
}
