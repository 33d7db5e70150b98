using UnityEngine;
using System.Collections.Generic;

/** @ingroup Game
 *  @class TargetManager
 *  @brief Manages target selection and user touch gestures.
 *
 *  This class instantiates and manages @ref TouchCollider objects depending on the size of the current 
 *  level. Also handles user touch input and subsequent implementation of Hamiltonian paths.
 *
 */
public class TargetManager : MonoSingleton<TargetManager>
{
	/// Prefab for our @ref TouchCollider object.
	public Transform touchColliderPrefab;

	/** @name Public Events 
	 *  \brief Notifies subscribers of following events.
	 *  @{
	 */ 
	public event Delegates.IntVec2Delegate EventTargetTouched;	///< Triggered when user enters a navigable node (touching a @ref BoardCell).
	public event Delegates.VoidDelegate EventGridUpdated;		///< Triggered each time a valid connection is added to the board.
	public event Delegates.VoidDelegate EventCellTouched;		///< Allows @ref GameView to catch cell touches and repaint the board.
	public event Delegates.VoidDelegate EventTargetStarted;		///< User has successfully entered a node type.
	public event Delegates.VoidDelegate EventTargetEnded;		///< User has lifted their finger.
	//@}

	/// The radius of each @ref TouchCollider object.
	private const float						_TouchColliderRadius = 0.4f;
	/// The frequency with which to re-draw the board with current state.
	private const float						_NegTimerFreq = 3f;

	/// Our list of @ref TouchCollider objects to activate with level.
	private BetterList<TouchCollider>			_TouchColliders;
	/// Maps each @ref TouchCollider object to its corresponding @ref BoardCell index.
	private Dictionary<TouchCollider, IntVector2>	_ColliderIndex;

	/// The current cell the player is touching.
	private IntVector2							_CurrSelectedNode = IntVector2.zero;
	/// World-space position of the current cell.
	private Vector3								_CurrSelectedNodePos = Vector3.zero;
	private bool								_HasSelectedNode = false;
	/// Which type of path the player is currently editing.
	private BoardCell.CellType					_ActivatedPath = BoardCell.CellType.TYPE1;
	private TouchTracker						_LastTouch;
	private bool								_TargetingFingerActive = false;
	private bool								_FingerJustDown = false;
	private bool								_IsAllPathsComplete = false;
	private BetterList<IntVector2>				_Type1Path;
	private BetterList<IntVector2>				_Type2Path;
	private BetterList<IntVector2>				_Type3Path;
	private List<BoardCell.CellType>			_LynePriority;
	/// The segment between the user's touch and the cell belonging to the current path.
	private Vector3								_LastSegment = Vector3.zero;
	private SpawnPool							_SpawnPool;

	private float								_NegTimer = 0f;

	/**
	 *  Sets up memory for each of our class members, and gathers references for the various components.
	 */
	public override void Init()
	{
		_SpawnPool = GetComponent<SpawnPool>();

		_Type1Path 			= new BetterList<IntVector2>();
		_Type2Path 			= new BetterList<IntVector2>();
		_Type3Path 			= new BetterList<IntVector2>();
		_TouchColliders 	= new BetterList<TouchCollider>();
		_ColliderIndex 		= new Dictionary<TouchCollider, IntVector2>();
	}

	/**
	 *  Subscribes to various events. Callbacks (in sequential order).
	 *
	 *  @ref OnTouchBegan\n
	 *  @ref OnTouchEnded\n
	 *  @ref OnGameEnter\n
	 *  @ref OnGameUpdate\n
	 *  @ref OnGameExit\n
	 *  @ref EnableTouchColliders\n
	 *  @ref DisableTouchColliders
	 */
	private void Start()
	{
		MonoSingleton<InputTouch>.Instance.EventTouchBegan += OnTouchBegan;
		MonoSingleton<InputTouch>.Instance.EventTouchEnded += OnTouchEnded;
		
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter	 += OnGameEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventUpdate += OnGameUpdate;
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit 	 += OnGameExit;
		
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventGainedFocus += EnableTouchColliders;
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventLostFocus 	 += DisableTouchColliders;
	}

	/**
	 *  Allows access to @ref OnWithinLevelEnter, @ref OnWithinLevelUpdate, and, @ref OnWithinLevelExit.
	 */
	private void OnGameEnter()
	{
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.WithinLevel).EventEnter  += OnWithinLevelEnter;
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.WithinLevel).EventUpdate += OnWithinLevelUpdate;
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.WithinLevel).EventExit   += OnWithinLevelExit;
	}

	/**
	 *  Resets critical variable states. Builds the initial lyne type priority list from the types the
	 *  level contains, in type order.
	 *
	 *  Calls @ref InitTouchColliders to spawn in a grid of @ref TouchCollider objects.
	 *
	 *  Triggers @ref EventGridUpdated
	 */
	private void OnWithinLevelEnter()
	{
		// The priority list starts in type order and holds only the colours this level uses;
		// EnqueueLyneType later reorders it so the most recently used colour comes first.
		_LynePriority = new List<BoardCell.CellType>();
		if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE1))
		{
			_LynePriority.Add(BoardCell.CellType.TYPE1);
		}
		if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE2))
		{
			_LynePriority.Add(BoardCell.CellType.TYPE2);
		}
		if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE3))
		{
			_LynePriority.Add(BoardCell.CellType.TYPE3);
		}

		_TargetingFingerActive = false;
		_CurrSelectedNode = IntVector2.zero;
		_HasSelectedNode = false;
		ResetPaths();
		InitTouchColliders();
	
		_IsAllPathsComplete = false;
		if(EventGridUpdated != null)
		{
			EventGridUpdated();
		}
	}

	/**
	 *  Triggers @ref EventGridUpdated based on @ref _NegTimerFreq while all paths are complete.
	 */
	private void OnWithinLevelUpdate()
	{
		// While every path is complete the view is redrawn every 3 seconds; the timer is reset
		// whenever the board is incomplete, so the first redraw always comes a full period after
		// completion.
		if(_IsAllPathsComplete)
		{
			_NegTimer += Time.deltaTime;
			if(_NegTimer >= _NegTimerFreq)
			{
				_NegTimer = 0;
				
				if(EventGridUpdated != null)
				{
					EventGridUpdated();
				}
			}
		}
		else
		{
			_NegTimer = 0f;
		}
	}

	/**
	 *  Resets critical variable states. Despawns @ref TouchCollider objects.
	 *
	 *  Triggers @ref EventTargetEnded.
	 */
	private void OnWithinLevelExit()
	{
		_TargetingFingerActive = false;
		_CurrSelectedNode = IntVector2.zero;
		_HasSelectedNode = false;
		DespawnTouchColliders();
		// Clears the touch state before the colliders go away, so no half-drawn path outlasts the
		// level. EventTargetEnded below is fired whether or not a finger was active.
		OnTouchEnded(Vector2.zero);
		
		if(EventTargetEnded != null)
		{
			EventTargetEnded();
		}
	}

	/**
	 *  Handles computation of valid segments between user 'hook' and last path cell. Nullifies @ref _LastSegment
	 *  if user is not actively targeting, @ref _HasSelectedNode is set to false, or if the user's currently selected
	 *  path is complete.
	 */
	private void OnGameUpdate()
	{
		_LastSegment = Vector3.zero;
		if(_HasSelectedNode && _LastTouch != null && 
		   !IsPathComplete(MonoSingleton<GameBoard>.Instance.GetCellType(_CurrSelectedNode)))
		{
			Vector3 fingerPos = Camera.main.ScreenToWorldPoint(_LastTouch.GetLastPosition());
			fingerPos.z = 0;
			
			_CurrSelectedNodePos = MonoSingleton<Grid>.Instance.GridToWorld(_CurrSelectedNode.x, _CurrSelectedNode.y);
			_CurrSelectedNodePos.z = 0;
			_LastSegment = fingerPos - _CurrSelectedNodePos;

			// Quantise the drag direction to multiples of 45 degrees so the guide only points
			// along a row, a column or a diagonal, the only directions a link can take.
			_LastSegment = SnapTo(_LastSegment, 45);

			IntVector2 headingTowardPos;
			// The snapped segment picks the neighbour: any component beyond 0.1 world units counts
			// as a step on that axis, so a 45 degree segment selects the diagonal cell.
			BoardCell headingToward = GetCellHeadingToward(_CurrSelectedNode, _CurrSelectedNodePos, _LastSegment, out headingTowardPos);
			
			// The guide length encodes feedback: full length toward a link that can be made, about
			// 0.05 toward an empty or off-board cell, and shorter lengths where a link is blocked
			// or of the wrong type.
			float magnitude = 1f;
			if(headingToward == null || headingToward.type == BoardCell.CellType.NULL)
			{
				magnitude = 0.05f;
			}
			else
			{
				IntVector2 causeA, causeB;
				bool anyBlocking = AnyPathBlocking(_CurrSelectedNode, headingTowardPos, out causeA, out causeB);
				if(anyBlocking)
				{ 
					magnitude = .6f;
					IntVector2 dir = (headingTowardPos - _CurrSelectedNode);
					// Straight links raise the blocked marker once the finger is past 0.35,
					// diagonal ones only past 0.65, since a diagonal cell lies about 1.41 cell
					// widths away instead of 1.
					if(dir.x == 0 || dir.y == 0)
					{
						if(_LastSegment.magnitude > .35f)
						{
							MonoSingleton<TargetViewNegative>.Instance.ShowNegative(causeA, causeB); 
						}
					}
					else if(_LastSegment.magnitude > .65f)
					{
						MonoSingleton<TargetViewNegative>.Instance.ShowNegative(causeA, causeB); 
					}
				}
				else
				{
					bool validType = MonoSingleton<GameBoard>.Instance.IsValidType(_ActivatedPath, _CurrSelectedNode, headingTowardPos);					
					if(!validType)
					{
						IntVector2 dir = (headingTowardPos - _CurrSelectedNode);
						if(dir.x == 0 || dir.y == 0)
						{
							if(_ActivatedPath == BoardCell.CellType.TYPE1)
							{
								magnitude = 0.50f;
							}
							else
							{
								magnitude = 0.65f;
							}
						}
						else
						{
							magnitude = 1f;
						}
					}
				}
			}
		
			// Clamping runs after snapping, so the guide keeps its 45 degree direction and only
			// its length changes, e.g. a 0.9 long drag toward an empty cell is cut to 0.05.
			_LastSegment = Vector3.ClampMagnitude(_LastSegment, magnitude);
		}
	}
	
	/**
	 *  Nullifies @ref _FingerJustDown if @ref _FingerJustDown is valid.
	 */
	private void LateUpdate()
	{	
		// _FingerJustDown lasts for the rest of the frame in which the touch began, so only a
		// collider hit in that frame can start or resume a path.
		if(_FingerJustDown)
		{
			_FingerJustDown = false;
		}
	}

	/**
	 *  Disables all @ref TouchCollider objects.
	 */
	private void OnGameExit()
	{
		DisableTouchColliders();
	}

	/**
	 *  @param a_Pos The location of the touch.
	 *
	 *  Sets @ref _FingerJustDown.
	 */
	private void OnTouchBegan(Vector2 a_Pos)
	{
		_FingerJustDown = true;
	} 

	/**
	 *  Resets critical variable states. Triggers @ref EventTargetEnded.
	 *
	 *  @param a_Pos The location of the touch.
	 */
	private void OnTouchEnded(Vector2 a_Pos)
	{
		// EventTargetEnded is fired only when a path was actually being drawn, not on every lift.
		if(_TargetingFingerActive && EventTargetEnded != null)
		{
			EventTargetEnded();
		}

		_FingerJustDown = false;
		_TargetingFingerActive = false;
		_CurrSelectedNode = IntVector2.zero;
		_HasSelectedNode = false;
	}

	/**
	 *  Determines how to handle path construction depending on user touch expectations:
	 *  - If user is actively targeting, and the touched cell is unique AND adjacent to its current cell, 
	 *    determines if user is backpedalling. If so, clears path entries until position is reached. If not, 
	 *    checks for validity of touched cell as determined by @ref GameBoard.IsValidType()
	 *  - If user just touched down, determines if touched cell contains a valid type (does not assume
	 *    default type) via @ref GameBoard.GetCellType() and sets currently selected path if valid. Next, 
	 *    checks regular basis - if the touched cell exists somewhere in the selected path, clear all targets that 
	 *    exist after it in the path. Otherwise, if the touched cell is an endpoint, resets all that path's 
	 *    connections, sets @ref _TargetingFingerActive to true and calls @ref GameBoard.StartConnection() on the cell.
	 *
	 *  @param a_Touched The @ref TouchCollider this class is subscribing to.
	 */
	private void OnTargetTouched(TouchCollider a_Touched)
	{
		bool success = false;
		IntVector2 touchedNode = _ColliderIndex[a_Touched];

		BetterList<IntVector2> currPath = _Type1Path;
		switch(_ActivatedPath)
		{
		case BoardCell.CellType.TYPE1:	
			currPath = _Type1Path;		
			break;
		case BoardCell.CellType.TYPE2:	
			currPath = _Type2Path;		
			break;
		case BoardCell.CellType.TYPE3:	
			currPath = _Type3Path;		
			break;
		}

		if(_TargetingFingerActive)
		{
			if(touchedNode != _CurrSelectedNode && IsAdjacent(_CurrSelectedNode, touchedNode))
			{
				List<int> indices;
				IntVecListContains(currPath, touchedNode, out indices);
				bool movedBack = false;
				for(int i = 0; i < indices.Count; i++)
				{
					// Touching the cell that sits second to last means the finger moved back along
					// the path; only the last link is removed and the head returns to that cell.
					if(indices[i] == currPath.size - 2)
					{
						movedBack = true;
					}
				}

				if(movedBack)
				{
					success = true;
					if(EventTargetTouched != null)
					{
						EventTargetTouched(touchedNode);
					}
					ClearLinkTo(currPath, currPath.size - 2);
					_CurrSelectedNode = currPath[currPath.size - 1];
					_HasSelectedNode = true;
				}
				else
				{
					IntVector2 causeA, causeB;

					bool validType 	   = MonoSingleton<GameBoard>.Instance.IsValidType(_ActivatedPath, _CurrSelectedNode, touchedNode);
					bool anyBlocking = AnyPathBlocking(_CurrSelectedNode, touchedNode, out causeA, out causeB);

					// A link is added only when the board allows the type for this pair, no
					// existing link crosses or repeats it, and the active path does not already
					// join both endpoints.
					if(validType && anyBlocking == false && IsPathComplete(currPath) == false)
					{
						success = true;
						if(EventTargetTouched != null)
						{
							EventTargetTouched(touchedNode);
						}
						
						MonoSingleton<GameBoard>.Instance.AddConnection(_CurrSelectedNode, touchedNode);
						_CurrSelectedNode = touchedNode;
						_HasSelectedNode = true;
						
						currPath.Add(_CurrSelectedNode);
					}
					else
					{
						// The cell shakes only for a wrong type; a block was already shown by the
						// guide in OnGameUpdate, and a finished path takes no feedback.
						if(anyBlocking == false && validType == false && 
						   IsPathComplete(MonoSingleton<GameBoard>.Instance.GetCellType(_CurrSelectedNode)) == false)
						{
							CellView cell = MonoSingleton<GameView>.Instance.GetCellView(touchedNode);
							if(cell != null)
							{
								cell.StartNegAnim();
							}
						}
					}
				}
			}
		}
		else if(_FingerJustDown)
		{
			BoardCell.CellType ctype = MonoSingleton<GameBoard>.Instance.GetCellType(touchedNode);
			
			// A plain cell fixes the colour at once; a MULTI cell can carry more than one path, so
			// the colour comes from the priority list.
			if(ctype != BoardCell.CellType.MULTI)
			{
				if(_ActivatedPath != ctype)
				{
					EnqueueLyneType(ctype);
				}
				_ActivatedPath = ctype;
			}
			else
			{
				bool validTypeSet = false;
				List<BoardCell.CellType> typesOnCell = TypesOnCell(touchedNode);
				
				// First pass: the most recently used colour passing through this cell whose path
				// is still open. Second pass: any colour on the cell, even a finished one. If
				// neither matches, the previous colour stays.
				for(int i = 0; !validTypeSet && i < _LynePriority.Count; i++)
				{
				    if(typesOnCell.Contains(_LynePriority[i]) && IsPathComplete(_LynePriority[i]) == false)
					{
						validTypeSet = true;
						_ActivatedPath = _LynePriority[i];
					}
				}
				
				for(int i = 0; !validTypeSet && i < _LynePriority.Count; i++)
				{
					if(typesOnCell.Contains(_LynePriority[i]))
					{
						validTypeSet = true;
						_ActivatedPath = _LynePriority[i];
					}
				}	
				
				EnqueueLyneType(_ActivatedPath);
			}
			
			switch(_ActivatedPath)
			{
			case BoardCell.CellType.TYPE1:	currPath = _Type1Path;		break;
			case BoardCell.CellType.TYPE2:	currPath = _Type2Path;		break;
			case BoardCell.CellType.TYPE3:	currPath = _Type3Path;		break;
			}
			
			List<int> indices;
			// Touching a middle cell of the active path cuts it back to the last time that cell
			// was visited and resumes drawing from there. Endpoints are left out so that touching
			// one restarts the path below.
			if(IntVecListContains(currPath, touchedNode, out indices) && 
				MonoSingleton<GameBoard>.Instance.IsNodeEnding(touchedNode) == false)
			{
				// A path that crosses itself holds a cell more than once; the last index is used
				// so as little of the path as possible is cut.
				int last = indices[indices.Count - 1];
				
				ClearLinkTo(currPath, last);
				
				_TargetingFingerActive = true;
				_CurrSelectedNode = currPath[currPath.size - 1];
				_HasSelectedNode = true;
				success = true;
				if(EventTargetTouched != null)
				{
					EventTargetTouched(touchedNode);
				}
			}
			else if(MonoSingleton<GameBoard>.Instance.IsNodeEnding(touchedNode))
			{
				_CurrSelectedNode = _ColliderIndex[a_Touched];
				_HasSelectedNode = true;
				_TargetingFingerActive = true;
				
				// Starting from an endpoint throws away the whole existing path of that colour,
				// including its board links, before the new path begins with this cell alone.
				ClearAllLinks(currPath);
				currPath.Clear();
				
				currPath.Add(_CurrSelectedNode);
				MonoSingleton<GameBoard>.Instance.StartConnection(_CurrSelectedNode);
				success = true;
				if(EventTargetTouched != null)
				{
					EventTargetTouched(touchedNode);
				}
			}
			
			if(_TargetingFingerActive && EventTargetStarted != null)
			{
				EventTargetStarted();
			}
		}
		
		// Saves the chosen list back into the field of the active colour. The lists are changed in
		// place, so this only restates the same reference.
		switch(_ActivatedPath)
		{
		case BoardCell.CellType.TYPE1:
			_Type1Path = currPath;
			break;
		case BoardCell.CellType.TYPE2:
			_Type2Path = currPath;
			break;
		case BoardCell.CellType.TYPE3:
			_Type3Path = currPath;
			break;
		}

		_LastTouch = a_Touched.GetTracker();
		
		if(success)
		{
			// Colours the level does not use count as complete, so _IsAllPathsComplete is true
			// only when every colour present joins two endpoints.
			bool type1Complete = true;
			if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE1))
			{
				type1Complete = IsPathComplete(_Type1Path);
			}
			
			bool type2Complete = true;
			if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE2))
			{
				type2Complete = IsPathComplete(_Type2Path);
			}
			
			bool type3Complete = true;
			if(MonoSingleton<GameBoard>.Instance.LevelContainsType(BoardCell.CellType.TYPE3))
			{
				type3Complete = IsPathComplete(_Type3Path);
			}
			
			_IsAllPathsComplete = type1Complete && type2Complete && type3Complete;					
			
			if(EventGridUpdated != null)
			{
				EventGridUpdated();
			}
			
			if(EventCellTouched != null)
			{
				EventCellTouched();
			}
		}
	}

	/**
	 *  @return The currently activated path.
	 */
	public BoardCell.CellType GetActive()
	{
		return _ActivatedPath;
	}

	/**
	 *  @param a_Path Path index (0 to 2).
	 *
 	 *  @return The contents of the path provided.
	 */
	public BetterList<IntVector2> GetPath(int a_Path)
	{
		switch(a_Path)
		{
		case 0:
			return _Type1Path;
		case 1:
			return _Type2Path;
		case 2:
			return _Type3Path;
		default:
			return null;
		}
	}

	/**
	 *  @return The @Ref _LastSegment.
	 */
	public Vector3 GetLastSegment() 
	{ 
		return _LastSegment; 
	}

	/**
	 *  @return The @Ref _CurrSelectedNodePos.
	 */
	public Vector3 GetSelectedPos() 
	{ 
		return _CurrSelectedNodePos; 
	}

	/**
	 *  @return The color of the type currently selected at the currently selected cell.
	 *
	 *  @ref LynePalette.GetCellAltColour()
	 */
	public Color GetSelectedColor()
	{
		if(_HasSelectedNode == false)
		{
			// White with zero alpha, so nothing is shown while no cell is selected.
			return new Color(1, 1, 1, 0);
		}

		return MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(_ActivatedPath);
	}
	
	/**
	 *  Determines which neighbouring cell the given segment is heading toward.
	 *
	 *  @return The neighbouring cell, or null if it lies outside the board.
	 */
	private BoardCell GetCellHeadingToward(IntVector2 currCell, Vector3 currCellPos, Vector3 headingPos, out IntVector2 headingTowardPos)
	{
		IntVector2 dir = new IntVector2();
		BoardCell headingToward = null;
		
		headingTowardPos = new IntVector2();
		if(headingPos.x < -0.1f)
		{
			dir.x = -1;
		}
		else if(headingPos.x > 0.1f)
		{
			dir.x = 1;
		}
		else
		{
			dir.x = 0;
		}
		if(headingPos.y < -0.1f)
		{
			// Grid rows increase downward while world y increases upward, so the sign is flipped
			// on y only; dragging up (y > 0.1) gives dir.y = -1.
			dir.y = 1;
		}
		else if(headingPos.y > 0.1f)
		{
			dir.y = -1;
		}
		else
		{
			dir.y = 0;
		}
		headingTowardPos = currCell + dir;
		
		//out of bounds check
		if((headingTowardPos).x >= 0 && (headingTowardPos).x < MonoSingleton<StateGame>.Instance.SizeX && 
		   (headingTowardPos).y >= 0 && (headingTowardPos).y < MonoSingleton<StateGame>.Instance.SizeY)			
		{
			headingToward = MonoSingleton<GameBoard>.Instance.GetCell(headingTowardPos);
		}
		
		return headingToward;
	}
	
	/**
	 *  Clears @ref _Type1Path, @ref _Type2Path, @ref _Type3Path.
	 */
	private void ResetPaths()
	{
		_Type1Path.Clear();
		_Type2Path.Clear();
		_Type3Path.Clear();
	}
	
	/**
	 *  @param list The @ref BetterList to traverse.
	 *
	 *  @return true if path contains at least two ending nodes.
	 */
	public bool IsPathComplete(BetterList<IntVector2> list)
	{
		int endingCount = 0;
		for(int i = 0; i < list.size; i++)
		{
			if(MonoSingleton<GameBoard>.Instance.IsNodeEnding(list[i]))
			{
				endingCount++;
			}
		}
		
		return endingCount >= 2;
	}
	
	/**
	 *  @param a_Type The @ref BoardCell.CellType to traverse.
	 *
	 *  @return true if path contains at least two ending nodes.
	 */
	public bool IsPathComplete(BoardCell.CellType a_Type)
	{
		bool result = false;
		
		switch(a_Type)
		{
		case BoardCell.CellType.TYPE1:	
			result = IsPathComplete(_Type1Path);	
			break;
		case BoardCell.CellType.TYPE2:	
			result = IsPathComplete(_Type2Path);	
			break;
		case BoardCell.CellType.TYPE3:	
			result = IsPathComplete(_Type3Path);	
			break;
		}
		
		return result;
	}

	/**
	 *  @return true if all activatable paths have been fulfilled.
	 */
	public bool IsAllPathsComplete()
	{
		return _IsAllPathsComplete;
	}

	/**
	 *  Iterates through all padths and verifies if any are indirectly blocking the current connection. If valid, locates the two
	 *  offending nodes from either path.
	 *
	 *  @param a The source connection node.
	 *  @param b The destination connection node.
	 *  @param causeA Index of offending node in relative to source connection node.
	 *  @param causeB Index of offending node in relative to destination connection node.
	 *
	 *  @return true if at least one path is blocking this connection.
	 */
	private bool AnyPathBlocking(IntVector2 a, IntVector2 b, out IntVector2 causeA, out IntVector2 causeB)
	{
		causeA = new IntVector2();
		causeB = new IntVector2();

		if(a == b)
		{
			return false;
		}

		List<int> listAIndices, listBIndices;
		if(IntVecListContains(_Type1Path, a, out listAIndices) && IntVecListContains(_Type1Path, b, out listBIndices))
		{
			foreach(int xx in listAIndices)
			{
				foreach(int yy in listBIndices)
				{
					// Two cells are linked only when they sit next to each other in a path, so
					// index distance 0 or 1 means path a-b already exists; repeated cells in a
					// path give several indices to check.
					if(Mathf.Abs(xx - yy) <= 1) 
					{ 
						causeA = _Type1Path[xx]; 
						causeB = _Type1Path[yy];

						// A link that joins the same two cells in the active path is let through
						// only when it touches the last two entries, so stepping back onto the
						// cell just left is not counted as a block.
						bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE1 && 
											 (causeA == a && causeB == b || causeA == b && causeB == a);

						if(ignoreContact && 
						   (xx >= _Type1Path.size - 2 || yy >= _Type1Path.size - 2))
						{
							continue;
						}
						else
						{
							return true; 
						}
					}
				}	
			}

		}
		if(IntVecListContains(_Type2Path, a, out listAIndices) && IntVecListContains(_Type2Path, b, out listBIndices))
		{
			foreach(int xx in listAIndices)
			{
				foreach(int yy in listBIndices)
				{
					if(Mathf.Abs(xx - yy) <= 1) 
					{ 
						causeA = _Type2Path[xx]; 
						causeB = _Type2Path[yy];
						
						bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE2 && 
							(causeA == a && causeB == b || causeA == b && causeB == a);
						
						if(ignoreContact && 
						   (xx >= _Type2Path.size - 2 || yy >= _Type2Path.size - 2))
						{
							continue;
						}
						else
						{
							return true; 
						}
					}
				}	
			}
		}
		if(IntVecListContains(_Type3Path, a, out listAIndices) && IntVecListContains(_Type3Path, b, out listBIndices))
		{
			foreach(int xx in listAIndices)
			{
				foreach(int yy in listBIndices)
				{
					if(Mathf.Abs(xx - yy) <= 1) 
					{ 
						causeA = _Type3Path[xx]; 
						causeB = _Type3Path[yy];
						
						bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE3 && 
							(causeA == a && causeB == b || causeA == b && causeB == a);
						
						if(ignoreContact && 
						   (xx >= _Type3Path.size - 2 || yy >= _Type3Path.size - 2))
						{
							continue;
						}
						else
						{
							return true; 
						}
					}
				}	
			}
		}

		//Favour axis alignment over diagonal. Diagonal constraints are still here to prevent
		//a diagonal connection from crossing an existing diagonal connection.
		if(a.x != b.x && a.y != b.y)
		{
			IntVector2 opp1 = new IntVector2(a.x, b.y);
			IntVector2 opp2 = new IntVector2(b.x, a.y);
			if(IntVecListContains(_Type1Path, opp1, out listAIndices) && IntVecListContains(_Type1Path, opp2, out listBIndices))
			{
				foreach(int xx in listAIndices)
				{
					foreach(int yy in listBIndices)
					{
						if(Mathf.Abs(xx - yy) <= 1) 
						{ 
							causeA = _Type1Path[xx]; 
							causeB = _Type1Path[yy];

							bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE1 && 
								(causeA == a && causeB == b || causeA == b && causeB == a);
							
							if(ignoreContact && 
							   (xx >= _Type1Path.size - 2 || yy >= _Type1Path.size - 2))
							{
								continue;
							}
							else
							{
								return true; 
							}
						}
					}	
				}
			}
			if(IntVecListContains(_Type2Path, opp1, out listAIndices) && IntVecListContains(_Type2Path, opp2, out listBIndices))
			{
				foreach(int xx in listAIndices)
				{
					foreach(int yy in listBIndices)
					{
						if(Mathf.Abs(xx - yy) <= 1) 
						{ 
							causeA = _Type2Path[xx]; 
							causeB = _Type2Path[yy];
							
							bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE2 && 
								(causeA == a && causeB == b || causeA == b && causeB == a);
							
							if(ignoreContact && 
							   (xx >= _Type2Path.size - 2 || yy >= _Type2Path.size - 2))
							{
								continue;
							}
							else
							{
								return true; 
							}
						}
					}	
				}
			}
			if(IntVecListContains(_Type3Path, opp1, out listAIndices) && IntVecListContains(_Type3Path, opp2, out listBIndices))
			{
				foreach(int xx in listAIndices)
				{
					foreach(int yy in listBIndices)
					{
						if(Mathf.Abs(xx - yy) <= 1) 
						{ 
							causeA = _Type3Path[xx]; 
							causeB = _Type3Path[yy];
							
							bool ignoreContact = _ActivatedPath == BoardCell.CellType.TYPE3 && 
								(causeA == a && causeB == b || causeA == b && causeB == a);
							
							if(ignoreContact && 
							   (xx >= _Type3Path.size - 2 || yy >= _Type3Path.size - 2))
							{
								continue;
							}
							else
							{
								return true; 
							}
						}
					}	
				}
			}
		}

		return false;
	}

	/**
	 *  Checks the adjacency of two given cells.
	 *
	 *  @param a The source cell.
	 *  @param b The desination cell.
	 *
	 *  @return true is source and destiation are adjacent.
	 */
	private bool IsAdjacent(IntVector2 a, IntVector2 b)
	{
		// Chebyshev distance of at most 1, so diagonal neighbours count as adjacent; a cell also
		// counts as adjacent to itself, which callers rule out before calling.
		return 	a.x >= b.x - 1 &&
			  	a.x <= b.x + 1 &&
				a.y >= b.y - 1 &&
				a.y <= b.y + 1; 
	}

	/**
	 *  Removes connection between all cells in a path.
	 *
	 *  @param list Path to traverse.
	 */
	private void ClearAllLinks(BetterList<IntVector2> list)
	{
		// Links are removed from the tail backward so each call names a pair that still sits side
		// by side; the first cell is then released on its own through the one-argument overload.
		for(int i = list.size - 1; i > 0; i--)
		{
			MonoSingleton<GameBoard>.Instance.RemoveConnection(list[i], list[i - 1]);
			list.RemoveAt(i);
		}
		if(list.size > 0)
		{
			MonoSingleton<GameBoard>.Instance.RemoveConnection(list[0]);
			list.RemoveAt(0);
		}
	}

	/**
	 *  Removes connection between cells in a path until a given element.
	 *
	 *  @param list Path to traverse.
	 *  @param a_Index Cell index to remove connections until.
	 */
	private void ClearLinkTo(BetterList<IntVector2> list, int a_Index)
	{
		// Keeps entries 0 to a_Index and removes each later link from the tail, e.g. size 5 with
		// a_Index 2 removes links 4-3 and 3-2 and leaves 3 cells.
		for(int i = list.size - 1; i > a_Index; i--)
		{
			MonoSingleton<GameBoard>.Instance.RemoveConnection(list[i], list[i - 1]);
			list.RemoveAt(i);
		}
	}

	/**
	 *  Checks to see if @ref BetterList contains a given id.
	 *
	 *  @param list Path to traverse.
	 *  @param match Cell index to look for.
	 *
	 *  @return true is list contains forementioned cell id.
	 */
	private bool IntVecListContains(BetterList<IntVector2> list, IntVector2 match)
	{
		for(int i = 0; i < list.size; i++)
		{
			if(list[i].x == match.x)
			{
				if(list[i].y == match.y)
				{
					return true;
				}
			}
		}
		return false;
	}

	/**
	 *  Checks to see if @ref BetterList contains a given id.
	 *
	 *  @param list Path to traverse.
	 *  @param match Cell index to look for.
	 *  @param indices Indices of all found matches.
	 *
	 *  @return true is list contains forementioned cell id.
	 */
	private bool IntVecListContains(BetterList<IntVector2> list, IntVector2 match, out List<int> indices)
	{
		indices = new List<int>();
		for(int i = 0; i < list.size; i++)
		{
			if(list[i].x == match.x)
			{
				if(list[i].y == match.y)
				{
					indices.Add(i);
				}
			}
		}
		return indices.Count > 0;
	}

	/// Enable all @ref TouchCollider objects.
	private void EnableTouchColliders()
	{
		for(int i = 0; i < _TouchColliders.size; i++)
		{
			_TouchColliders[i].EnableCollider();
		}
	}

	/// Disable all @ref TouchCollider objects.
	private void DisableTouchColliders()
	{
		for(int i = 0; i < _TouchColliders.size; i++)
		{
			_TouchColliders[i].DisableCollider();
		}
	}

	/// Instantiate a @ref SpawnPool-able object in a grid formation matching size of the currently loaded
	/// @ref StateGame.
	private void InitTouchColliders()
	{
		_TouchColliders.Clear ();
		_ColliderIndex.Clear();
		
		Transform newCollider = null;
		TouchCollider tc = null;

		for(int i = 0; i < MonoSingleton<StateGame>.Instance.SizeX; i++)
		{
			for(int j = 0; j < MonoSingleton<StateGame>.Instance.SizeY; j++)
			{
				newCollider = _SpawnPool.Spawn(touchColliderPrefab);
				newCollider.position = MonoSingleton<Grid>.Instance.GridToWorld(i, j);
				
				tc = newCollider.GetComponent<TouchCollider>();
				tc.m_Radius = _TouchColliderRadius;
				// Each collider is linked to OnTargetTouched here and unlinked in
				// DespawnTouchColliders before it goes back to the pool, so a reused collider
				// never carries a second handler.
				tc.EventTouched += OnTargetTouched;
				tc.EnableCollider();
				
				_TouchColliders.Add(tc);
				_ColliderIndex.Add(tc, new IntVector2(i, j));
			}
		}
	}

	/// Nullify all subscriptions to @ref TouchCollider (@ref TouchCollider.EventTouched) and return
	/// to @ref SpawnPool.
	private void DespawnTouchColliders()
	{
		for(int i = 0; i < _TouchColliders.size; i++)
		{
			_TouchColliders[i].EventTouched -= OnTargetTouched;
			_SpawnPool.Despawn(_TouchColliders[i].transform);
		}
		_TouchColliders.Clear();
		_ColliderIndex.Clear();
	}

	/// Used to alter lyne type dynamic prioritization.
	/// @ref _LynePriority
	private void EnqueueLyneType(BoardCell.CellType type)
	{
		int index = _LynePriority.IndexOf(type);
		// Moves an existing colour to the front of the list; a colour the level lacks (IndexOf
		// gives -1) leaves the order unchanged, so the list never gains entries.
		if(index >= 0)
		{
			_LynePriority.RemoveAt(index);
			_LynePriority.Insert(0, type);
		}
	}

	/**
	 *  Checks for multiple types on a given cell.
	 *
	 *  @param cellPos Cell to inspect.
	 *
	 *  @return All present @ref BoardCell.CellType.
	 */
	private List<BoardCell.CellType> TypesOnCell(IntVector2 cellPos)
	{
		List<BoardCell.CellType> result = new List<BoardCell.CellType>();
		BoardCell.CellType currType = MonoSingleton<GameBoard>.Instance.GetCellType(cellPos);
		switch(currType)
		{
		case BoardCell.CellType.TYPE1:
			result.Add(BoardCell.CellType.TYPE1);
			break;
		case BoardCell.CellType.TYPE2:
			result.Add(BoardCell.CellType.TYPE2);
			break;
		case BoardCell.CellType.TYPE3:
			result.Add(BoardCell.CellType.TYPE3);
			break;
		// For a MULTI cell only colours whose path already passes through it are returned, so an
		// untouched MULTI cell gives an empty list.
		case BoardCell.CellType.MULTI:
			if(IntVecListContains(_Type1Path, cellPos))
			{
				result.Add(BoardCell.CellType.TYPE1);
			}
			if(IntVecListContains(_Type2Path, cellPos))
			{
				result.Add(BoardCell.CellType.TYPE2);
			}
			if(IntVecListContains(_Type3Path, cellPos))
			{
				result.Add(BoardCell.CellType.TYPE3);
			}
			break;
		}
		return result;
	}

	/**
	 *  Snaps the current segment to the nearest multiple of the snap angle.
	 *
	 *  @param v3 The segment to snap.
	 *  @param snapAngle The angle step in degrees.
	 *
	 *  @return Snapped difference vector.
	 */
	private Vector3 SnapTo(Vector3 v3, float snapAngle)
	{
		float angle = Vector3.Angle(v3, Vector3.up);
		
		// Near straight up or down the cross product with up is close to zero and gives no usable
		// rotation axis, so these cases return the exact vertical at the same length.
		if(angle < snapAngle / 2f)        // If angle is under half the snap angle, return up
			return Vector3.up * v3.magnitude;

		if(angle > 180f - snapAngle / 2f) // If angle is more than 180 - half the snap angle, return down
			return Vector3.down * v3.magnitude;
		
		// Rotates by the gap to the nearest multiple of snapAngle about the axis normal to up and
		// v3, e.g. 100 degrees rounds to 90 and the vector turns by -10 degrees.
		float t = Mathf.Round(angle / snapAngle);
		float delta = (snapAngle * t) - angle;
		
		Vector3 cross = Vector3.Cross(Vector3.up, v3);
		Quaternion q = Quaternion.AngleAxis(delta, cross);
		return q * v3;
	}
}
