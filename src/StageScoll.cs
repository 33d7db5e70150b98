/*
 * Builds and shows the scrolling list of stage buttons for the StageSelect state. Once UIUtil
 * reports sizes set up, one pooled StageButton per progression stage is spawned under the grid and
 * hidden. Entering StageSelect or regaining its focus enables the panel, shows and refreshes only
 * unlocked stages, and sizes the clip area, cell height, scroll collider and scroll bar from the
 * grid's pixel unit. Exiting or losing focus hides everything, and camera orthographic changes
 * redo the sizing while in the state.
 */
using UnityEngine;
using System.Collections;

public class StageScoll : MonoBehaviour {
	
	public Transform _BtnStagePrefab;
	public UIScrollBar _ScrollBar;
	public UISprite _ScrollBarBG;
	public UISprite _ScrollBarFG;
	public UIGrid _Grid;
	public BoxCollider _scrollCollider;
	
	private UIUtil _UIutil;
	
	private UIPanel _Panel;
	private UIScrollView _DragPanel;
	
	private SpawnPool _StagePool;
	
	private IntVector2 grid_size = new IntVector2(4,8);
	
	private bool _InState = false;
	private StageButton[] _buttons;
	// Use this for initialization
	void Awake () {
		
		_UIutil = transform.root.GetComponent<UIUtil>();
		
		_Panel = GetComponent<UIPanel>();
		_DragPanel = GetComponent<UIScrollView>();
		_StagePool = GetComponent<SpawnPool>();
		
		MonoSingleton<Grid>.Instance.EventOnCameraOrthUpdate += OnOrthChanged;
		
		MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventEnter += OnEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventGainedFocus += OnEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventExit += OnExit;
		MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventLostFocus += OnExit;
		
		_Panel.enabled = true;
		_DragPanel.enabled = true;
		
		// Both stay off until StageSelect is entered.
		_Panel.enabled = false;
		_DragPanel.enabled = false;
		
		_UIutil.EventSizesSetUp += OnSizesSetup;
	}
	
	void OnSizesSetup()
	{
		int numStages = MonoSingleton<GSM>.Instance.progression._Stages.Length;
		
		Transform t = null;
		StageButton btn = null;
		_buttons = new StageButton[numStages];
		for( int i = 0 ; i < numStages ; i++ )
		{
			t = _StagePool.Spawn(_BtnStagePrefab);
			t.parent = _Grid.transform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			
			t.gameObject.name = "stage_" + i.ToString();
			
			btn = t.gameObject.GetComponent<StageButton>();
			btn.gameType = StateGame.GameType.Stage;
			btn.SetStage(i);
			_buttons[i] = btn;
		}
		
		// Buttons stay hidden until OnEnter decides which stages are unlocked.
		for( int i = 0 ; i < _buttons.Length; i++ )
		{
			_buttons[i].gameObject.SetActive(false);
			
		}
		
	}
	
	//if in one of the states, update the pixel size
	void LateUpdate()
	{
		// While visible, the clip x offset is zeroed and the panel's x follows the GameView's
		// pixel position each frame.
		if( !_Panel.enabled ){ return; }
		Vector4 cr = _Panel.clipRange;
		cr.x = 0;
		_Panel.clipRange = cr;
		
		Vector3 v3 = transform.localPosition;
		v3.x = _UIutil.WorldToPixelPos(MonoSingleton<GameView>.Instance.transform.position).x;
		transform.localPosition = v3;
		
		
	}
	
	void OnOrthChanged()
	{
		// Outside the state the panel is hidden, so sizing waits for OnEnter.
		if( !_InState )
		{ return; }
		//if we are in the state
		//repostion the grid
		UpdatePanelSizes();
		_DragPanel.ResetPosition();
	}
	
	void OnEnter()
	{
		_InState = true;
		int num_stages_unlocked = MonoSingleton<TryteManager>.Instance.NumStagesUnlocked();
		for( int i = 0 ; i < _buttons.Length; i++ )
		{
			// Stage i shows only when i < NumStagesUnlocked; with 3 unlocked, indices 0-2 are
			// refreshed through SetStage and the rest hidden.
			if( i > (num_stages_unlocked - 1) )
			{
				_buttons[i].gameObject.SetActive(false);
			}
			else{
				_buttons[i].gameObject.SetActive(true);
				_buttons[i].SetStage(i);
			}
		}
		// Layout and sizing run again after the panel is enabled and sorting turned on, so they
		// cover the newly active buttons.
		_Grid.Reposition();
			_Panel.alpha = 1f;
		_Panel.enabled = true;
		_DragPanel.enabled = true;
			UpdatePanelSizes();
			_Grid.sorted = true;
			_Grid.Reposition();
			UpdatePanelSizes();
		
		// Drag position, collider and scroll bar sizes are finished after the end of the frame.
		StartCoroutine(WaitAndResetDragPos());
	}
	
	void OnExit()
	{
		_Panel.alpha = 0f;
		_Panel.enabled = false;
		_DragPanel.enabled = false;
		_InState = false;
		for( int i = 0 ; i < _buttons.Length ; i++ )
		{
			_buttons[i].gameObject.SetActive(false);
		}
	}
	
	void UpdatePanelSizes()
	{
		// pixelUnitSize is the vertical pixel distance between grid rows 0 and 1.
		Vector3 v3_0 = _UIutil.WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(0,0)));
		Vector3 v3_1 = _UIutil.WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(0,1)));
		float pixelUnitSize = Mathf.Abs(v3_0.y - v3_1.y);
		
		// The panel is centred between the pixel positions of grid points (-0.5,0.5) and
		// (3.5,6.5), and its clip size is their x and y distance.
		Vector3 v3tl = _UIutil.WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(-0.5f,0.5f)));
		Vector3 v3br = _UIutil.WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(3.5f,6.5f)));
		
		transform.localPosition = v3br + (v3tl - v3br) * 0.5f;
		
		Vector4 cr = _Panel.clipRange;
		cr.x = 0f;
		cr.y = 0f;
		cr.z = Mathf.Abs(v3tl.x - v3br.x);
		cr.w = Mathf.Abs(v3tl.y - v3br.y);
		
		if( _Panel.clipRange != cr )
		{
			_Panel.clipRange = cr;
		}
		
		
		
		//update cell height
		if( _Grid.cellHeight != pixelUnitSize )
		{
			_Grid.cellHeight = _UIutil.GetPixelWorldUnitSize( grid_size );
		}
		
	}
	
	IEnumerator WaitAndResetDragPos()
	{
		_DragPanel.ResetPosition();
		yield return(new WaitForEndOfFrame());
		// The state may have been left during the wait; then no more layout is done.
		if( !_InState ){ yield break; }
		_Grid.Reposition();
		_DragPanel.ResetPosition();
		
		
		float pixUnit = _UIutil.GetPixelWorldUnitSize( grid_size );
		
		Vector3 pos = _Grid.transform.localPosition;
		
		// Shifts the grid a quarter unit left and snaps it to whole pixels.
		pos.x = -0.25f * pixUnit;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		_Grid.transform.localPosition = pos;
		
		
		// The collider is 3.5 units wide and 26 tall, centred 13 units down, so it spans from the
		// origin to 26 units below.
		Vector3 size = _scrollCollider.size;
		size.x = pixUnit * 3.5f;
		size.y = pixUnit * 26f;
		_scrollCollider.size = size;
		
		Vector3 center = _scrollCollider.center;
		center.y = pixUnit * -13f;
		_scrollCollider.center = center;
		
		_ScrollBarFG.width = (int)(pixUnit * 0.25f);
		_ScrollBarFG.height = (int)(pixUnit * 5.8f);
		
		_ScrollBarBG.width = (int)(pixUnit * 0.3f);
		_ScrollBarBG.height = (int)(pixUnit * 6.0f);
		
		
		_scrollCollider.enabled = false;
		_scrollCollider.enabled = true;
		yield return(new WaitForEndOfFrame());
	}
	
}
