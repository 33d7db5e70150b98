/*
 * Shows a long list of items as pages, each a UIGrid, inside a scrolling panel, and builds only
 * the pages near the visible area. Either Show overload releases the existing pages and builds one
 * starting page. Each LateUpdate then measures how far the panel has scrolled and asks CreateGrid
 * for the neighbours of any page whose edge is within m_iGridCreateTreshold of the clip area.
 * CreateGrid places a new page one page length from its neighbour and releases the pages
 * m_iGridDestroyRange away, so grids and items go back to the SpawnPool for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


[Serializable]
public class ScrollGridsView : MonoBehaviour
{
	public GameObject 	m_pItemPrefab;
	public GameObject 	m_pGridPrefab;
	
	public int			m_iGridItemsCount = 12;
	
	[Serializable]
	class GridData
	{
		public UIGrid grid;
		/// <summary>
		/// Reads and writes the local position on the grid's own transform, so moving a GridData
		/// moves the page itself.
		/// </summary>
		public Vector3 m_vPosition { 
			get { return grid.gameObject.transform.localPosition; }
			set { grid.gameObject.transform.localPosition = value; } }
	}
	
	Dictionary<int, GridData> 	_grids 	= new Dictionary<int, GridData>();
	
	SpawnPool				_ui_items_pool;
	
	protected int 			_itemsCount;
	
	public int m_iGridCreateTreshold = 100;
	public int m_iGridDestroyRange = 2;
	
	Vector3 _startingPosition;
	
	private float _clipRange; 
	
	private UIGrid _grid;
	
	bool Horisontal = true;
	
	UIPanel 	_panel;
	Transform	_transform;
	
	int _gridItemsLen;
	float _gridLen;
	
	public float _pixel_world_unit = 1.0f;
	#region Monobehaviour
	void Awake() 
	{
		_ui_items_pool 	= GetComponent<SpawnPool>();
		_transform 		= transform;
		
		InitVar();
	}
	
	void InitVar()
	{
		UIScrollView scroll = gameObject.GetComponent<UIScrollView>();
		Horisontal = scroll.movement == UIScrollView.Movement.Horizontal;
		
		_panel = gameObject.GetComponent<UIPanel>();
		_startingPosition = transform.localPosition
			+ new Vector3(_panel.clipRange.x, _panel.clipRange.y, 0);
	
		_clipRange = Horisontal ? _panel.clipRange.z : _panel.clipRange.w;
		
		_grid = m_pGridPrefab.GetComponent<UIGrid>();
		
		if(_grid.maxPerLine != 0)
		{
			// Ceiling division: 12 items with maxPerLine 5 give (12 + 4) / 5 = 3 lines, and
			// maxPerLine 0 counts one item per line.
			_gridItemsLen = (m_iGridItemsCount + _grid.maxPerLine - 1) / _grid.maxPerLine;
		}
		else
		{
			_gridItemsLen = m_iGridItemsCount;
		}
		
		_gridLen = _gridItemsLen *
			(Horisontal ? _grid.cellWidth : _grid.cellHeight);
			
		// Pages run rightward when horizontal and downward when vertical, one page length apart.
		_vGridOffest = Horisontal ? new Vector3(_gridLen, 0, 0) : new Vector3(0, -_gridLen, 0);
	}
	
	void LateUpdate()
	{
		if( !Application.isPlaying )
			return;
		
		// The vertical case is negated so that moving through the list in either direction changes
		// pos with the same sign.
		float pos 
				= Horisontal ?  _transform.localPosition.x - _startingPosition.x
					: -(_transform.localPosition.y - _startingPosition.y);
		
		List<int> indxs = new List<int>();
		
		foreach( int indx in _grids.Keys )
		{
			// Page edges in clip space, measured from the first page created since the last show,
			// so the offset stays right even after that page is released.
			float bound_leftt = pos + (indx - _firstGridIndx) * _gridLen;
			float bound_right = bound_leftt + _gridLen;
			
			// Example: pos -50, first page 0, page length 300, threshold 100 and clip range 400
			// put page 0 at -50 to 250, so pages -1 and 1 are both requested, and CreateGrid
			// ignores -1.
			if( bound_leftt > -m_iGridCreateTreshold )
			{
				indxs.Add(indx - 1);
			}
				
			if( bound_right < m_iGridCreateTreshold + _clipRange )
			{
				indxs.Add(indx + 1);
			}
		}

		foreach( int item in indxs )
		{
			CreateGrid(item);
		}
	}
	#endregion

	#region Grid Management
	void CreateGrid(int indx)
	{
		if( indx >= 0 && !_grids.ContainsKey(indx) )
		{
			GridData data = CreateGridGameObject(indx);

			if(data == null)
			{
				return;
			}
			
			_grids.Add(indx, data);

			// Pages requested by LateUpdate sit next to an existing page, so the new one goes
			// after its left or upper neighbour, or else before its right or lower one.
			if(_grids.ContainsKey(indx - 1))
			{
				data.m_vPosition = _grids[indx - 1].m_vPosition + _vGridOffest;
			}
			else
			{
				data.m_vPosition = _grids[indx + 1].m_vPosition - _vGridOffest;
			}
			
			DestroyGrid(indx - m_iGridDestroyRange);
			DestroyGrid(indx + m_iGridDestroyRange);
		}
	}
	
	void DestroyGrid(int indx)
	{
		if( _grids.ContainsKey(indx) )
		{
			Transform childTransform=null;
			int childCount = _grids[indx].grid.transform.childCount;
			// Reparenting a child removes it from the grid, so each pass takes index 0 and the
			// loop only counts.
			for(int i = childCount; i > 0; --i)
			{
				childTransform = _grids[indx].grid.transform.GetChild(0);
				childTransform.parent = _transform;
				_ui_items_pool.Despawn(childTransform);
			}
			_ui_items_pool.Despawn(_grids[indx].grid.transform);
			_grids.Remove(indx);
		}
	}
	
	public void Show(int itemsCount)
	{
		if( _grids != null )
		{
			_int_list.Clear();
			foreach( var item in _grids )
			{
				_int_list.Add(item.Key);	
			}
			for(int i = 0; i < _int_list.size; ++i )
			{
				DestroyGrid(_int_list[i]);
			}
		}
		
		InitVar();
		
		// In vertical mode the page length uses half of _pixel_world_unit, rounded, the same value
		// CreateGridGameObject gives each grid's cellHeight.
		float pixel_len = Mathf.RoundToInt(_pixel_world_unit * 0.5f);
		
		_gridLen = _gridItemsLen *
			(Horisontal ? _grid.cellWidth : pixel_len);
		_vGridOffest = Horisontal ? new Vector3(_gridLen, 0, 0) : new Vector3(0, -_gridLen, 0);
		
		_itemsCount = itemsCount;
		firstGridExists = false;
		
		GridData data = CreateGridGameObject(0);
			
		if(data != null)
		{
			_grids.Add(0, data);
		}
	}
	
	public void Show(int itemsCount, int indexToFocusOn)
	{
		// Item 25 with 12 items per page lands on page 2, and the pages around it appear as the
		// user scrolls.
		int gridIndx = indexToFocusOn / m_iGridItemsCount;
		
		// Pages of an earlier show are released first, as in Show(int).
		foreach( int key in new List<int>(_grids.Keys) )
		{
			DestroyGrid(key);
		}
		firstGridExists = false;
			
		_itemsCount = itemsCount;
		
		GridData data = CreateGridGameObject(gridIndx);
			
		if(data != null)
		{
			_grids.Add(gridIndx, data);
		}
	}
	
	BetterList<int> _int_list = new BetterList<int>();
	
	GridData CreateGridGameObject(int gridIndx)
	{
		int indx1 = gridIndx * m_iGridItemsCount;
		int indx2 = indx1 + m_iGridItemsCount;
		
		// Page 2 with 12 per page and 30 items covers items 24 to 29, while page 3 would start at
		// 36, past the end, so it returns null.
		int upperBound = (_itemsCount < indx2) ? _itemsCount : indx2;
	
		if(indx1 >= upperBound)
		{
			return null;
		}
	
		GameObject obj_grid = UIToolsInstantiate(m_pGridPrefab, gameObject);
		Vector3 localPos = obj_grid.transform.localPosition;
		localPos.x = Mathf.RoundToInt(-_pixel_world_unit * 1.5f);
		obj_grid.transform.localPosition = localPos;
		
		obj_grid.name = "Grid " + (gridIndx).ToString();
	
		UIGrid grid = obj_grid.GetComponent<UIGrid>();
		grid.cellHeight = Mathf.RoundToInt(_pixel_world_unit * 0.5f);
		
		GameObject obj_item = null;
		for(int indx = indx1; indx < upperBound; ++indx)
		{
			obj_item = UIToolsInstantiate(m_pItemPrefab, obj_grid);

			int tryteId = MonoSingleton<TryteManager>.Instance.GetTryteClueID(indx);
			string name = tryteId.ToString();
			// Pads the clue id to three digits, so 7 becomes 007 and 42 becomes 042.
			if(tryteId < 100)
			{
				name = "0" + name;
				if(tryteId < 10)
				{
					name = "0" + name;
				}
			}

			obj_item.name = name;
			obj_item.GetComponent<TryteViewLabel>().SetTryte(
 				tryteId, _pixel_world_unit);
		}

		GridData data = new GridData();
		data.grid = grid;
		grid.Reposition();
		
		
		if(!firstGridExists)
		{
			firstGridExists = true;
			_firstGridIndx = gridIndx;
		}

		
		// Turns scroll_collider off and on again once the frame ends, after the new page has been
		// laid out.
		StartCoroutine(WaitAndRefreshCollider());
		
		
		return data;
	}
	
	IEnumerator WaitAndRefreshCollider()
	{
		yield return new WaitForEndOfFrame();
		scroll_collider.enabled = false;
		scroll_collider.enabled = true;
	}
	
	bool firstGridExists = false;
	int _firstGridIndx;
	
	Vector3 _vGridOffest;

	GameObject UIToolsInstantiate(GameObject prefab, GameObject parent)
	{
		if (prefab != null)
		{
			// Returns null when there is no prefab or the pool hands back nothing.
			Transform t = _ui_items_pool.Spawn(prefab.transform);
			
			if (t != null)
			{
				if (parent != null)
				{
					t.parent = parent.transform;
				}
				t.localPosition = prefab.transform.position;
				t.localScale = Vector3.one;
				
				return t.gameObject;
			}
		}
		return null;
	}
	#endregion
	
	#region UICollider hack
	public BoxCollider scroll_collider;
	
	#endregion
}
