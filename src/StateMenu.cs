using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//------------------------------------------------------------------------------
//	StateMenu
//		Main menu state
//------------------------------------------------------------------------------
public
class StateMenu : MonoSingleton<StateMenu>
{

#region SERIALIZED MEMBERS

	// CONSTANTS
		const int _max_code = 20;
		
		/// <summary>
		/// Tapped title letters are appended to _curr_code; a code fires when it appears anywhere
		/// in the last 20 taps, so earlier wrong taps never have to be cleared.
		/// </summary>
		const string _code_unlock_basic = "NNYYLLEE";
		const string _code_unlock_all = "LYNEYNYNENYL";

	// REFERENCES
		public UILabel _label_tryte;						// a text label to display tryte count

		public GameObject _button_daily;					// a temporary button to access daily challenges
		public GameObject _button_palette;					// a temporary button to access palette select
		public GameObject _button_about;					// a temporary button to access about
		public GameObject _button_tryte;					// a temporary button to access tryte view
		public GameObject _button_mute;						// a temporary button to mute the game
		public UIMeshMute _mute_mesh;						// temp mesh

		public UIEventListener _title_L;					// title card letter L
		public UIEventListener _title_Y;					// title card letter Y
		public UIEventListener _title_N;					// title card letter N
		public UIEventListener _title_E;					// title card letter E

		public GameObject _btn_begin;				// begin button
		public GameObject _btn_daily;				// daily button
		public GameObject _btn_palette;				// palette button
		public GameObject _btn_about;				// about button
		public GameObject _btn_mute;				// mute button
		public GameObject _btn_tryte;				// tryte button

#endregion

#region MEMBERS
		
	bool _InState;										// is the gamestate active?
	string _curr_code = string.Empty;					// used for reading codes

	bool _first_time_menu_ready = true; 				// kind of a hack
	HashSet<IntVector2> _IgnoreList;					// list of cells to ignore (used to show text)
	bool _game_is_ready;								// read comments below
		float _game_init_delay = 0.5f;		// delay so that things can happen
		// necessary because the delegates are sometimes setup between Awake() and Start()
		// for some completely unknown... reason

	bool menu_ready { 	// is the menu ready to be used. As this is needed on multiple occasions, track it here
					// so we don't copy paste it everywhere and so that we can easily manage it
		get {
			// True only once the startup delay has passed and, if a loading scene exists, it has
			// finished; without a loading scene only the delay matters.
			return 	// if loadScene does not exist because we've not gone through the loading
					// scene yet, it means the menu is ready => that's the first part of the condition
					(!MonoSingleton<loadScene>.Exists ||
					// if loadScene does exist, it means we've loaded it once and therefore it can be
					// used to check the condition
					(MonoSingleton<loadScene>.Exists && MonoSingleton<loadScene>.Instance.load_complete))
					// and this is to ensure there is a small delay
					&& _game_is_ready;
		}
	}
#endregion

	void Awake()
	{
		// register event handlers
			MonoSingleton<GSM>.Instance[GSM.GameState.Menu].EventEnter		+= OnMenuEnter;
			// Gaining focus (a pushed state popped back to the menu) reruns the same setup as
			// entering, so unlocks earned meanwhile show up; losing focus blocks menu input the
			// same way exit does.
			MonoSingleton<GSM>.Instance[GSM.GameState.Menu].EventGainedFocus	+= OnMenuEnter;
			MonoSingleton<GSM>.Instance[GSM.GameState.Menu].EventUpdate		+= OnMenuUpdate;
			MonoSingleton<GSM>.Instance[GSM.GameState.Menu].EventExit		+= OnMenuExit;
			MonoSingleton<GSM>.Instance[GSM.GameState.Menu].EventLostFocus	+= OnMenuExit;

		// Cells in this set are left empty by PlaceCells so the title, labels and buttons show
		// through the 4x8 background grid; row 1 holds the title and row 4 the begin button.
		_IgnoreList = new HashSet<IntVector2>();
		_IgnoreList.Add(new IntVector2(0,1));
		_IgnoreList.Add(new IntVector2(1,1));
		_IgnoreList.Add(new IntVector2(2,1));
		_IgnoreList.Add(new IntVector2(3,1));
		
		_IgnoreList.Add(new IntVector2(0,4));		// begin button
		_IgnoreList.Add(new IntVector2(1,4));
		_IgnoreList.Add(new IntVector2(2,4));
		_IgnoreList.Add(new IntVector2(3,4));
		
		// On Click handlers
		_title_L.onClick += OnClickL;
		_title_Y.onClick += OnClickY;
		_title_N.onClick += OnClickN;
		_title_E.onClick += OnClickE;


	}

	void Start()
	{
		// Input stays blocked until InitGameDelay sets this after _game_init_delay seconds (0.5 by
		// default).
		_game_is_ready = false;
		StartCoroutine(InitGameDelay());
	}

	IEnumerator InitGameDelay()
	{
		yield return new WaitForSeconds(_game_init_delay);
		_game_is_ready = true;
	}
	
#region CODE TYPING LOGIC

	void OnClickL(GameObject go)
	{ 
		_curr_code += "L";
		TestSecretCode();
	}

	void OnClickY(GameObject go)
	{ 
		_curr_code += "Y";
		TestSecretCode();
	}
	
	void OnClickN(GameObject go)
	{
		_curr_code += "N";
		TestSecretCode();
	}

	void OnClickE(GameObject go)
	{
		_curr_code += "E";
		TestSecretCode();
	}

	void TestSecretCode()
	{
		// first code - unlock 20 trytes instantly
		if(_curr_code.Contains(_code_unlock_basic) && MonoSingleton<TryteManager>.Instance.GetTryteCount() < _max_code)
		{
			MonoSingleton<TryteManager>.Instance.AddTryte(_max_code);
			_curr_code = string.Empty;
		}

		// secret code - unlock all cheat
		if(_curr_code.Contains(_code_unlock_all) && MonoSingleton<TryteManager>.Instance.GetTryteCount() < TryteManager.MAX_TRYTES)
		{
			MonoSingleton<TryteManager>.Instance.AddTryte(TryteManager.MAX_TRYTES);
			_curr_code = string.Empty;
		}
		
		// Keeps the buffer under _max_code characters by dropping the oldest tap, so a code up to
		// 19 letters long still fits; after a match the buffer was already emptied.
		if(_curr_code.Length >= _max_code)
			_curr_code = _curr_code.Remove(0, 1);
	}
#endregion

	void OnBeginPressed( ){ if(_InState && menu_ready) AnimateToStageSelect(); }
	void OnAboutPressed( ){ if(_InState && menu_ready) AnimateToAbout(); }
	void OnDailyPressed( ){ if(_InState && menu_ready) AnimateToDailySelect(); }
	void OnPalettePressed( ){ if(_InState && menu_ready) AnimateToPaletteSelect(); }
	void OnTrytePressed( ){ if(_InState && menu_ready) EnterTryte(); }

	/// <summary>
	/// Each unlocked button both turns on and reserves its cell; both branches of each check must
	/// stay in step, otherwise a background cell covers a visible button or leaves a gap where a
	/// hidden one was.
	/// </summary>
	void OnMenuEnter( ) 
	{
		_InState = true;

		if(_mute_mesh != null)
		{
			_mute_mesh.alpha_override = MonoSingleton<PlayerPrefsManager>.Instance.IsMuted() ? 0.3f : 1.0f;
			_mute_mesh.MarkAsChanged();
		}

		// tryte
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 50	)
		{
			_button_tryte.SetActive(true);
			_IgnoreList.Add(new IntVector2(1,7));
		}
		else
		{
			_button_tryte.SetActive(false);
			_IgnoreList.Remove(new IntVector2(1,7));
		}

		// unhide mute button after the first time
		if(!MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot())
		{
			_button_mute.SetActive(true);
			_IgnoreList.Add(new IntVector2(3,7));
		}
		else
		{
			_button_mute.SetActive(false);
			_IgnoreList.Remove(new IntVector2(3,7));
		}
		
		// about
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 5	)
		{
			_button_about.SetActive(true);
			_IgnoreList.Add(new IntVector2(2,7));
		}
		else
		{
			_button_about.SetActive(false);
			_IgnoreList.Remove(new IntVector2(2,7));
		}

		// daily
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 2	)
		{
			_button_daily.SetActive(true);
			_IgnoreList.Add(new IntVector2(0,5));
			_IgnoreList.Add(new IntVector2(1,5));
			_IgnoreList.Add(new IntVector2(2,5));
			_IgnoreList.Add(new IntVector2(3,5));
		}
		else
		{
			_button_daily.SetActive(false);
			_IgnoreList.Remove(new IntVector2(0,5));
			_IgnoreList.Remove(new IntVector2(1,5));
			_IgnoreList.Remove(new IntVector2(2,5));
			_IgnoreList.Remove(new IntVector2(3,5));
		}
		
		// palette
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 5	)
		{
			_button_palette.SetActive(true);
			_IgnoreList.Add(new IntVector2(0,7));
		}
		else
		{
			_button_palette.SetActive(false);
			_IgnoreList.Remove(new IntVector2(0,7));
		}

		// tryte counter
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 1	)
		{
			_label_tryte.gameObject.SetActive(true);
			
			_IgnoreList.Add(new IntVector2(1,2));
			_IgnoreList.Add(new IntVector2(2,2));
		}
		else
		{
			_label_tryte.gameObject.SetActive(false);

			_IgnoreList.Remove(new IntVector2(1,2));
			_IgnoreList.Remove(new IntVector2(2,2));
		}

		// Grid size and ignore list must be set before PlaceCells so cells are laid out on the
		// menu's 4x8 grid.
		MonoSingleton<StateGame>.Instance.SetGridSize(new IntVector2(4,8));
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Both);

		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);

	}

	void OnMenuUpdate( ) 
	{ 
		if(!menu_ready) // saves us some time
			return;

		// next time, just don't run this, once is enough
		// the first time, make sure we get the buttons turned on appropriately
		// don't put it in OnMenuEnter because it's run before GetTryteCount is loaded
		if(_first_time_menu_ready)
		{
			// Colliders are switched on once, on the first update where the menu is ready, so
			// clicks cannot arrive during the startup delay.
			_first_time_menu_ready = false;
			_btn_begin.collider.enabled = true;
			_btn_daily.collider.enabled = true;
			_btn_palette.collider.enabled = true;
			_btn_tryte.collider.enabled = true;
			_btn_about.collider.enabled = true;
			_btn_mute.collider.enabled= true;
		}

		// START
		if(Input.GetKeyDown(KeyCode.Return) ||
		   Input.GetKeyDown(KeyCode.RightArrow) )
		   {
		   	// Keys go through SendMessage("OnClick") on the button so they follow the same path as
		   	// a click, and only when the button is shown, so locked features stay unreachable by
		   	// keyboard.
		   	if(_btn_begin.activeInHierarchy)
		   		_btn_begin.SendMessage("OnClick");			   	
		   }
		   	
		// ABOUT
		if(Input.GetKeyDown(KeyCode.UpArrow) )
		{
			if(_btn_about.activeInHierarchy)
				_btn_about.SendMessage("OnClick");
		}		   		

		// DAILY SELECT
		if(Input.GetKeyDown(KeyCode.DownArrow) )
		{
			if(_btn_daily.activeInHierarchy)
				_btn_daily.SendMessage("OnClick");
		}		   		

		// PALETTE SELECT
		if(Input.GetKeyDown(KeyCode.LeftArrow) )
		{
			if(_btn_palette.activeInHierarchy)
				_btn_palette.SendMessage("OnClick");
		}		   		

		// QUIT
		if(Input.GetKeyDown(KeyCode.Escape)	 )
		{
			Application.Quit();
		}		   		
		
		// TRYTE
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(_btn_tryte.activeInHierarchy)
				_btn_tryte.SendMessage("OnClick");
		}		   		
		
		// MUTE
		if(Input.GetKeyDown(KeyCode.M))
		{
			if(_btn_mute.activeInHierarchy)
				_btn_mute.SendMessage("OnClick");
		}		   		

	}


	void OnMenuExit( ) 
	{
		_InState = false;
	}

	public
	void OnMutePressed()
	{
		// Toggles the stored mute flag and dims the icon to 0.3 alpha while muted so the icon
		// matches the setting.
		MonoSingleton<PlayerPrefsManager>.Instance.SetMuted(!MonoSingleton<PlayerPrefsManager>.Instance.IsMuted());
		if(_mute_mesh != null)
		{
			_mute_mesh.alpha_override = MonoSingleton<PlayerPrefsManager>.Instance.IsMuted() ? 0.3f : 1.0f;
			_mute_mesh.MarkAsChanged();
		}
	}

	void AnimateToStageSelect()
	{
		if(!_InState)
			return;

		// Clearing _InState before the animation stops a second press or key from starting another
		// transition while this one runs.
		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Left, true, EnterStageSelect);
	}
	
	void EnterStageSelect()
	{
		// Places the view two screens along x from the next state's grid before pushing it; the
		// other targets use the opposite or vertical offsets, matching their slide direction.
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(2,0,0));
		
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);

		// only true first time in the menu state
		if(MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot())
			MonoSingleton<GSM>.Instance.GoFromMenuToLevelOne();
		else
			MonoSingleton<GSM>.Instance.PushState(GSM.GameState.StageSelect);
	}


	void AnimateToAbout()
	{
		if(!_InState)
			return;
		
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() < 5)
			return;
		
		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Down, true, EnterAbout);
	}
	
	void EnterAbout()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0,2,0));
		
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);
		MonoSingleton<GSM>.Instance.PushState(GSM.GameState.About);
	}

	void AnimateToPaletteSelect()
	{
		if(!_InState)
			return;
		
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() < 5)
			return;

		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Right, true, EnterPaletteSelect);
	}
	
	void EnterPaletteSelect()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(-2,0,0));
		
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);

		MonoSingleton<GSM>.Instance.PushState(GSM.GameState.PaletteSelect);

	}
	
	void AnimateToDailySelect()
	{
		if(!_InState)
			return;
		
		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() < 2)
			return;

		_InState = false;
		MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Up, true, EnterDailySelect);
	}
	
	void EnterDailySelect()
	{
		
		Vector3 nextPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0,-2,0));
		
		MonoSingleton<GameView>.Instance.SetPosition(nextPos);

		MonoSingleton<GSM>.Instance.PushState(GSM.GameState.DailySelect);

	}

	void EnterTryte()
	{
		if(!_InState)
			return;

		if(MonoSingleton<TryteManager>.Instance.GetTryteCount() < 50)
			return;

		// Tryte view is shown directly without a state push or slide, so _InState stays false
		// until the menu gets focus or is entered again.
		_InState = false;
		MonoSingleton<StateTryteView>.Instance.Show();
		
	}

	
}
