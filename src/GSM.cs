using UnityEngine;

//------------------------------------------------------------------------------
//	GSM
//		Game state manager: a stack of the app's states (menu, lists, play,
//		pause, ...), one EventState each. The top state gets EventUpdate each
//		frame, the ones beneath it EventUnfocusedUpdate. Menu is entered at the
//		start.
//------------------------------------------------------------------------------
public
class GSM : MonoSingleton<GSM>
{
	public enum GameState
	{
		Menu,
		StageSelect,
		LevelSelect,
		Game,
		Pause,
		DailySelect,
		DailyQuestion,
		PaletteSelect,
		About,
		TryteView
	}

#region SERIALIZED MEMBERS

	public GameProgression progression;			// the main stages

#endregion

#region MEMBERS

	// Made with the object, so subscribers can reach GSM[...] in their Awake, before GSM's own.
	EventState[] _States = CreateStates();
	FiniteStateMachine _FSM = new FiniteStateMachine();

	bool _MenuEntered;

#endregion

	static EventState[] CreateStates()
	{
		EventState[] states = new EventState[System.Enum.GetValues(typeof(GameState)).Length];
		for(int i = 0; i < states.Length; ++i)
			states[i] = new EventState(((GameState)i).ToString());
		return states;
	}

	public
	EventState this[GameState a_State]
	{
		get { return _States[(int)a_State]; }
	}

#region MONOBEHAVIOUR METHODS

	void Start()
	{
		// Every Awake has run now. These singletons do their set-up in Init, which runs on the
		// first Instance access, and nothing else reaches them before their state is entered (or
		// at all), so GSM starts them here (only those the scene holds).
		StartSingleton<StatePaletteSelect>();
		StartSingleton<StateDailySelect>();
		StartSingleton<StateDailyQuestion>();
		StartSingleton<StateAbout>();
		StartSingleton<StateTryteView>();
		StartSingleton<MusicController>();		// note, ambience and sting handlers
		StartSingleton<OnlineManager>();		// daily enter handlers
		StartSingleton<TargetView>();			// its mesh; nothing touches TargetView.Instance

		// the saved mute
		MonoSingleton<PlayerPrefsManager>.Instance.SetMuted(MonoSingleton<PlayerPrefsManager>.Instance.IsMuted());
	}

	void Update()
	{
		// Menu is entered on the first frame, after every Start, so the views it sets up
		// (GameView's shapes and palette, the panels' start positions) are ready.
		if(!_MenuEntered)
		{
			_MenuEntered = true;
			PushState(GameState.Menu);
		}

		// Handlers push and pop: a state pushed during this frame gets its first update next frame.
		_FSM.FSMUnfocusedUpdate();
		_FSM.FSMUpdate();
	}

#endregion

	/// <summary>
	/// Runs T's Init (once) if the scene holds a T.
	/// </summary>
	static void StartSingleton<T>() where T : MonoBehaviour
	{
		if(MonoSingleton<T>.Exists)
		{
			T started = MonoSingleton<T>.Instance;
		}
	}

	/// <summary>
	/// The top state, or null before Menu is entered.
	/// </summary>
	public
	EventState CurrentState()
	{
		return (EventState)_FSM.Peek();
	}

	/// <summary>
	/// The old top loses focus and a_State is entered. A state already on the stack is not pushed
	/// again (LevelSelect asks for Game on every update while it has focus).
	/// </summary>
	public
	void PushState(GameState a_State)
	{
		if(_FSM.Contains(this[a_State]))
			return;
		_FSM.PushState(this[a_State], new object[0]);
	}

	/// <summary>
	/// The top exits, then the one beneath gains focus.
	/// </summary>
	public
	void PopState()
	{
		_FSM.PopState();
	}

	/// <summary>
	/// Pops a_Num states one by one, so each state passed on the way gains focus in turn.
	/// </summary>
	public
	void PopState(int a_Num)
	{
		for(int i = 0; i < a_Num; ++i)
			_FSM.PopState();
	}

	public
	bool IsPaused()
	{
		return CurrentState() == this[GameState.Pause];
	}

	/// <summary>
	/// First boot: menu to stage list to level list in one go; both return early on first boot
	/// and the level list's update then enters play at stage 1, level 1.
	/// </summary>
	public
	void GoFromMenuToLevelOne()
	{
		PushState(GameState.StageSelect);
		PushState(GameState.LevelSelect);
	}
}
