/*
 * Sets up one stage-select button. SetStage takes the level count, completion count, reward count
 * and name from the GSM progression (Stage) or the OnlineManager progression (Daily), fills the
 * name and "done/total" labels, and places labels and reward icons in pixel units taken from a 4x8
 * grid. Completed stages get a narrower background cell and no incomplete overlays. OnClick acts
 * only while the matching select state is current, then copies the type, stage or generation
 * settings into StateGame and Generation and starts the move to level select.
 */
using UnityEngine;

public class StageButton : MonoBehaviour {
	public int stageToLoad;
	public StateGame.GameType gameType;
	
	/// <summary>
	/// Generation settings, copied into the Generation singleton only when a Generate-type button
	/// is clicked.
	/// </summary>
	public int genGridSizeX = 4;
	public int genGridSizeY = 8;
	public int genType1Len = 4;
	public int genType2Len = 4;
	public int genType3Len = 4;
	public int genMaxNumCrossing = 2;
	
	public UILabel label;
	public UILabel label_progress;
	public float cellWidthNorm = 0.9f;
	public float cellWidthComplete = 0.8f;
	public UIMeshTri[] tryte_icons;
	public UIMeshTri[] tryte_icons_incomplete;
	
	public bool windows_text_offset = true;
	
	private LyneButton _lyneButton;
	private UIMeshCell _backgroundCell;
	/// <summary>
	/// Grid size passed to GetPixelWorldUnitSize; every label and icon offset below is a multiple
	/// of the value it returns.
	/// </summary>
	private IntVector2 _size = new IntVector2(4,8);
	private UIUtil _UIutil;
	
	// Use this for initialization
	void Awake () {
		_UIutil = transform.root.GetComponent<UIUtil>();
		_lyneButton = GetComponent<LyneButton>();
		_backgroundCell = _lyneButton.bg_down.GetComponent<UIMeshCell>();
	}
	
	public void SetStage( int stage )
	{
		stageToLoad = stage;
		string strStageName = "stage_id";
		int numLevels = 0;
		int numLevelsComplete = 0;
		
		// Generate leaves both counts at zero and the name as "stage_id", so 0 >= 0 marks it
		// complete.
		switch( gameType )
		{
			case StateGame.GameType.Stage:
				numLevels = MonoSingleton<GSM>.Instance.progression[stageToLoad].LevelCount();
				numLevelsComplete = MonoSingleton<PlayerPrefsManager>.Instance.CountLevelsCompleteInStage(stageToLoad);
				strStageName = MonoSingleton<GSM>.Instance.progression[stage].stage_id;
				break;
			
			case StateGame.GameType.Daily:
				numLevels = MonoSingleton<OnlineManager>.Instance.progression[stageToLoad].LevelCount();
				numLevelsComplete = MonoSingleton<PlayerPrefsManager>.Instance.CountLevelsCompleteInDailyStage(stageToLoad);
				strStageName = MonoSingleton<OnlineManager>.Instance.progression[stage].stage_id;
				break;
			
			case StateGame.GameType.Generate:
				break;
				
		}
		
		string nc = numLevelsComplete.ToString();
		// Pads single digits so progress reads e.g. "07/12"; counts of 10 or more are shown
		// unchanged.
		if( numLevelsComplete < 10 )
		{
			nc = "0" + nc;
		}
		label.text = strStageName;
		label_progress.text = nc + "/" + numLevels.ToString();
		label.AssumeNaturalSize();
		label_progress.AssumeNaturalSize();
		
		bool complete = (numLevelsComplete >= numLevels);
		
		if( complete )
		{
			_backgroundCell.buttonWidth = cellWidthComplete;
		}
		else
		{
			_backgroundCell.buttonWidth = cellWidthNorm;
		}
		
		if( _UIutil == null )
		{
			_UIutil = transform.root.GetComponent<UIUtil>();
		}
		
		float pixUnit = _UIutil.GetPixelWorldUnitSize(_size);
		
			// Offsets are fractions of one unit: with cellWidthComplete 0.8, wide_norm 0.75 and
			// pixUnit 100, the name sits at x = -(0.05)*100*0.5 = -2.5, which RoundToInt makes -2.
			float wide_norm = 0.75f;
			if( gameType == StateGame.GameType.Daily )
			{
				wide_norm = 0.95f;
			}
			
			Vector3 pos = Vector3.zero;
			pos = new Vector3(
				-(cellWidthComplete - wide_norm) * pixUnit * 0.5f,
				-1f,
				0f);
			pos.x = Mathf.RoundToInt(pos.x);
			pos.y = Mathf.RoundToInt(pos.y);
			// The half-pixel Windows shift is added after rounding, so it is not rounded away.
			if( MonoSingleton<GameView>.Instance.offsetForWindows && windows_text_offset )
			{
				pos += new Vector3( 0.5f, 0.5f, 0f );
			}
			
			label.transform.localPosition = pos;
			pos = new Vector3(
				(cellWidthComplete - 1.45f) * pixUnit * 0.5f,
				pixUnit * 0.1f,
				0f);
			pos.x = Mathf.RoundToInt(pos.x);
			pos.y = Mathf.RoundToInt(pos.y);
			if( MonoSingleton<GameView>.Instance.offsetForWindows && windows_text_offset )
			{
				pos += new Vector3( 0.5f, 0.5f, 0f );
			}
			label_progress.transform.localPosition = pos;
			
		
		
		if( tryte_icons != null )
		{
			// Every icon is hidden and reset first, so icons left on from an earlier call with
			// more rewards go off.
			for( int i = 0 ; i < tryte_icons.Length ; i++ )
			{
				tryte_icons[i].enabled = false;
				tryte_icons[i].scale = 0.3f;
				tryte_icons[i].depth = 30;
				
				tryte_icons_incomplete[i].enabled = false;
				tryte_icons_incomplete[i].scale = 0.22f;
				tryte_icons_incomplete[i].depth = 40;
			}
			int numRewards = (gameType == StateGame.GameType.Daily ? MonoSingleton<OnlineManager>.Instance.progression : MonoSingleton<GSM>.Instance.progression)[stage].reward_count;
			// Centres the icon row: with 3 rewards offSet is -1, so -0.6, 0 and +0.6 units are
			// added before halving. The loop caps the count at the number of icons.
			float offSet = (-0.5f) * (numRewards - 1);
			for( int i = 0 ; i < numRewards && i < tryte_icons.Length; i++ )
			{
				
				pos = new Vector3(
					(cellWidthComplete - 1.45f + offSet * 0.6f + i * 0.6f) * pixUnit * 0.5f,
					-pixUnit * 0.2f,
					-10f );
				pos.x = Mathf.RoundToInt(pos.x);
				pos.y = Mathf.RoundToInt(pos.y);
				tryte_icons[i].transform.localPosition = pos;
				tryte_icons[i].enabled = true;
				
				// Incomplete stages get a smaller overlay icon over each reward icon, at -5 on z
				// and a higher depth.
				if( !complete )
				{
					tryte_icons_incomplete[i].transform.localPosition =
						pos + new Vector3(0f,0f,-5f);
					tryte_icons_incomplete[i].enabled = true;
				}
			}
		}
		
	}
	
	void OnClick()
	{
		// Clicks count only while the matching select state is the current GSM state.
		switch( gameType )
		{
			case StateGame.GameType.Stage:
			case StateGame.GameType.Generate:
				if( MonoSingleton<GSM>.Instance.CurrentState() != MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect] )
				{ return; }
			break;
			case StateGame.GameType.Daily:
				if( MonoSingleton<GSM>.Instance.CurrentState() != MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect] )
				{ return; }
			break;
		}
		
		MonoSingleton<StateGame>.Instance.gameType = gameType;
		switch( gameType )
		{
			case StateGame.GameType.Stage:
			case StateGame.GameType.Daily:
				MonoSingleton<StateGame>.Instance.SetStage(stageToLoad);
			break;
			
			case StateGame.GameType.Generate:
				MonoSingleton<StateGame>.Instance.SetStage(0);
				// Mixes elapsed time in hundredths of a second with a random int, so each click
				// sets a new seed.
				MonoSingleton<Generation>.Instance._Seed = (int)(Time.time * 100f) + Random.Range(0,int.MaxValue);
				MonoSingleton<Generation>.Instance.sizex = genGridSizeX;
				MonoSingleton<Generation>.Instance.sizey = genGridSizeY;
				MonoSingleton<Generation>.Instance.lyne1Length = genType1Len;
				MonoSingleton<Generation>.Instance.lyne2Length = genType2Len;
				MonoSingleton<Generation>.Instance.lyne3Length = genType3Len;
				MonoSingleton<Generation>.Instance.maxNumCrossing = genMaxNumCrossing;
			break;
		}
		
		switch( gameType )
		{
			case StateGame.GameType.Stage:
			case StateGame.GameType.Generate:
				MonoSingleton<StateStageSelect>.Instance.AnimateToLevelSelect();
			break;
			case StateGame.GameType.Daily:
				MonoSingleton<StateDailySelect>.Instance.AnimateToLevelSelect();
			break;
		}
	}
}
