/*
 * Builds one coloured mesh of line strips along three target paths from TargetManager, using Grid
 * to turn grid points into world positions and GameView's palette for colours. Init caches the
 * MeshFilter, and Start subscribes to the Game state's enter and exit events and to grid updates.
 * Entering the Game state hooks level-stage events: starting a level clears the mesh, and ending
 * one tweens _ending_anim_weight. Every grid update and every tween step rebuilds the whole mesh
 * from scratch into the shared scratch lists.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Renders points/lines indicating where the cursor should lead the Trytes.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class TargetView: MonoSingleton<TargetView>
{
#region Mesh
	/// <summary>
	/// Used twice: as the depth of the outer quads, and as the z of the axis crossed with each
	/// segment to find its sideways normal.
	/// </summary>
	const float MeshZPos = 1;
	MeshFilter _MeshFilter;

	/// <summary>
	/// Scratch buffers that are cleared and refilled on every rebuild; each quad adds four verts
	/// and four colours, so the two lists stay the same length.
	/// </summary>
	BetterList<Vector3> _verts = new BetterList<Vector3>();
	BetterList<int> _tris = new BetterList<int>();
	BetterList<Color> _colours = new BetterList<Color>();

	/// <summary>
	/// HOTween animates this field by its name string, so renaming it breaks the ending tween; 0
	/// means no blend, 1 means inner lines are fully in the positive colour.
	/// </summary>
	[HideInInspector]
	public float _ending_anim_weight;
#endregion

	public override void Init()
	{
#region Mesh
		// Cache mesh filter
		_MeshFilter = GetComponent<MeshFilter>();
		// Makes sure a mesh exists before the first rebuild assigns geometry to it.
		if(_MeshFilter.mesh == null) {
			_MeshFilter.mesh = new Mesh();
		}
#endregion
	}

	void Start()
	{
		// Add delegates for borad
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit += OnGameExit;

		// Add delegates for grid and owner
		MonoSingleton<TargetManager>.Instance.EventGridUpdated += OnGridUpdated;
	}

	void OnGameEnter()
	{
		// InitLevel and InitRewardTryte share a handler, so both clear the lines and reset the
		// ending blend.
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.InitLevel).EventEnter += OnInitLevelEnter;
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.InitRewardTryte).EventEnter += OnInitLevelEnter;
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.EndingLevel).EventEnter += OnEndingLevelEnter;
	}

	void OnGameExit()
	{
		// Leaves nothing drawn until the next grid update rebuilds the mesh.
		if(_MeshFilter.mesh != null) {
			_MeshFilter.mesh.Clear();
		}
	}

	void OnInitLevelEnter()
	{
		if(_MeshFilter.mesh != null) {
			_MeshFilter.mesh.Clear();
		}

		// Reset so that completed paths in the new level draw in plain cell colours.
		_ending_anim_weight = 0.0f;
	}

	void OnEndingLevelEnter()
	{
		_ending_anim_weight = 0.0f;
		// Tweens the weight from 0 to 1 over 0.5 seconds with ease-out, and rebuilds on each step;
		// at weight 0.5 the inner colour sits halfway between the cell colour and the positive
		// colour.
		TweenParms tp = new TweenParms();
		tp.NewProp("_ending_anim_weight", 1.0f);
		tp.Ease(EaseType.EaseOutQuad);
		tp.OnUpdate(OnEndingAnimUpdate);
		HOTween.To(this, 0.5f, tp);
	}

	void OnEndingAnimUpdate()
	{
		RebuildTargetingMesh();
	}

	void OnGridUpdated()
	{
		RebuildTargetingMesh();
	}

	void RebuildTargetingMesh()
	{
		// Grab and clear mesh
		Mesh gen_mesh = _MeshFilter.mesh;
		// Fallback so the method still has a mesh to fill if the filter has none.
		if(gen_mesh == null) {
			gen_mesh = new Mesh();
		}

		// Path indices 0, 1 and 2 map to cell types TYPE1, TYPE2 and TYPE3 in the colour lookups
		// below.
		BetterList<IntVector2> path1 = MonoSingleton<TargetManager>.Instance.GetPath(0);
		BetterList<IntVector2> path2 = MonoSingleton<TargetManager>.Instance.GetPath(1);
		BetterList<IntVector2> path3 = MonoSingleton<TargetManager>.Instance.GetPath(2);

		gen_mesh.Clear();
		_verts.Clear();
		_tris.Clear();
		_colours.Clear();

		// Check for empty case
		if(path1.size < 2 && path2.size < 2 && path3.size < 2) {
			// Colours are not assigned here because the lists are empty, so there are no vertices
			// to colour.
			gen_mesh.vertices = _verts.ToArray();
			gen_mesh.triangles = _tris.ToArray();
			_MeshFilter.mesh = gen_mesh;
			return;
		}

		// Build verts
		Vector3 z_offset = new Vector3(0.0f, 0.0f, MeshZPos);
		// Inner quads use a different depth from the outer ones, so the two strips never share a
		// plane.
		Vector3 inner_z_offset = new Vector3(0.0f, 0.0f, -0.15f);
		Vector3 p1,p2,norm,v1,v2,v3,v4;
		int vstart;

		// These are half-widths, since each quad extends this far on both sides of the segment:
		// the outer strip is 0.1 units wide and the inner one 0.027.
		float line_width = 0.05f;
		float inner_line_width = 0.0135f;

		// Draw path 1
		bool path_complete = MonoSingleton<TargetManager>.Instance.IsPathComplete(path1);
		// Each pair of consecutive points makes one quad, so n points give n-1 quads; a path of
		// zero or one point adds nothing.
		for(int i=0; i<path1.size-1; ++i) {
			// Get points in world space
			p1 = MonoSingleton<Grid>.Instance.GridToWorld(path1[i]);
			p2 = MonoSingleton<Grid>.Instance.GridToWorld(path1[i + 1]);

			// Find normal
			norm = Vector3.Cross(p2-p1, new Vector3(0.0f, 0.0f, MeshZPos));
			norm.Normalize();

			// Build quad
			v1 = p1 + (norm * line_width) + z_offset;
			v2 = p1 - (norm * line_width) + z_offset;
			v3 = p2 - (norm * line_width) + z_offset;
			v4 = p2 + (norm * line_width) + z_offset;

			// Store
			vstart = _verts.size;
			_verts.Add(v1);
			_verts.Add(v2);
			_verts.Add(v3);
			_verts.Add(v4);

			// Add tris
			_tris.Add(vstart);
			// Triangles (0,1,2) and (2,3,0) split the quad along its v1–v3 diagonal.
			_tris.Add(vstart + 1);
			_tris.Add(vstart + 2);

			_tris.Add(vstart + 2);
			_tris.Add(vstart + 3);
			_tris.Add(vstart);

			// Add colours
			for(int j=0; j<4; ++j) {
				// A complete path's outer strip uses the positive colour; an incomplete one uses
				// TYPE1's alt colour.
				if(path_complete) {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
				}
				else {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(BoardCell.CellType.TYPE1));
				}
			}

			// Only complete paths get a thinner second strip inside the outer one.
			if(path_complete) {
				// Build quad
				v1 = p1 + (norm * inner_line_width) + inner_z_offset;
				v2 = p1 - (norm * inner_line_width) + inner_z_offset;
				v3 = p2 - (norm * inner_line_width) + inner_z_offset;
				v4 = p2 + (norm * inner_line_width) + inner_z_offset;
				
				// Store
				vstart = _verts.size;
				_verts.Add(v1);
				_verts.Add(v2);
				_verts.Add(v3);
				_verts.Add(v4);
				
				// Add tris
				_tris.Add(vstart);
				_tris.Add(vstart + 1);
				_tris.Add(vstart + 2);
				
				_tris.Add(vstart + 2);
				_tris.Add(vstart + 3);
				_tris.Add(vstart);
				
				// Add colours
				Color c1 = MonoSingleton<GameView>.Instance.currentPalette.GetCellColour(BoardCell.CellType.TYPE1);
				// The weight is above zero only during or after the ending tween, so the blend
				// appears only then.
				if(_ending_anim_weight > 0.0f) {
					c1 = Color.Lerp(c1, MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour(), _ending_anim_weight);
				}
				for(int j=0; j<4; ++j) {
					_colours.Add(c1);
				}
			}
		}

		// Draw path 2
		path_complete = MonoSingleton<TargetManager>.Instance.IsPathComplete(path2);
		// Same construction as path 1, with TYPE2 colours.
		for(int i=0; i<path2.size-1; ++i) {
			// Get points in world space
			p1 = MonoSingleton<Grid>.Instance.GridToWorld(path2[i]);
			p2 = MonoSingleton<Grid>.Instance.GridToWorld(path2[i + 1]);
			
			// Find normal
			norm = Vector3.Cross(p2-p1, new Vector3(0.0f, 0.0f, MeshZPos));
			norm.Normalize();
			
			// Build quad
			v1 = p1 + (norm * line_width) + z_offset;
			v2 = p1 - (norm * line_width) + z_offset;
			v3 = p2 - (norm * line_width) + z_offset;
			v4 = p2 + (norm * line_width) + z_offset;
			
			// Store
			vstart = _verts.size;
			_verts.Add(v1);
			_verts.Add(v2);
			_verts.Add(v3);
			_verts.Add(v4);
			
			// Add tris
			_tris.Add(vstart);
			_tris.Add(vstart + 1);
			_tris.Add(vstart + 2);
			
			_tris.Add(vstart + 2);
			_tris.Add(vstart + 3);
			_tris.Add(vstart);
			
			// Add colours
			for(int j=0; j<4; ++j) {
				if(path_complete) {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
				}
				else {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(BoardCell.CellType.TYPE2));
				}
			}

			if(path_complete) {
				// Build quad
				v1 = p1 + (norm * inner_line_width) + inner_z_offset;
				v2 = p1 - (norm * inner_line_width) + inner_z_offset;
				v3 = p2 - (norm * inner_line_width) + inner_z_offset;
				v4 = p2 + (norm * inner_line_width) + inner_z_offset;
				
				// Store
				vstart = _verts.size;
				_verts.Add(v1);
				_verts.Add(v2);
				_verts.Add(v3);
				_verts.Add(v4);
				
				// Add tris
				_tris.Add(vstart);
				_tris.Add(vstart + 1);
				_tris.Add(vstart + 2);
				
				_tris.Add(vstart + 2);
				_tris.Add(vstart + 3);
				_tris.Add(vstart);
				
				// Add colours
				Color c1 = MonoSingleton<GameView>.Instance.currentPalette.GetCellColour(BoardCell.CellType.TYPE2);
				if(_ending_anim_weight > 0.0f) {
					c1 = Color.Lerp(c1, MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour(), _ending_anim_weight);
				}
				for(int j=0; j<4; ++j) {
					_colours.Add(c1);
				}
			}
		}

		// Draw path 3
		path_complete = MonoSingleton<TargetManager>.Instance.IsPathComplete(path3);
		// Same construction as path 1, with TYPE3 colours.
		for(int i=0; i<path3.size-1; ++i) {
			// Get points in world space
			p1 = MonoSingleton<Grid>.Instance.GridToWorld(path3[i]);
			p2 = MonoSingleton<Grid>.Instance.GridToWorld(path3[i + 1]);
			
			// Find normal
			norm = Vector3.Cross(p2-p1, new Vector3(0.0f, 0.0f, MeshZPos));
			norm.Normalize();
			
			// Build quad
			v1 = p1 + (norm * line_width) + z_offset;
			v2 = p1 - (norm * line_width) + z_offset;
			v3 = p2 - (norm * line_width) + z_offset;
			v4 = p2 + (norm * line_width) + z_offset;
			
			// Store
			vstart = _verts.size;
			_verts.Add(v1);
			_verts.Add(v2);
			_verts.Add(v3);
			_verts.Add(v4);
			
			// Add tris
			_tris.Add(vstart);
			_tris.Add(vstart + 1);
			_tris.Add(vstart + 2);
			
			_tris.Add(vstart + 2);
			_tris.Add(vstart + 3);
			_tris.Add(vstart);
			
			// Add colours
			for(int j=0; j<4; ++j) {
				if(path_complete) {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
				}
				else {
					_colours.Add(MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(BoardCell.CellType.TYPE3));
				}
			}

			if(path_complete) {
				// Build quad
				v1 = p1 + (norm * inner_line_width) + inner_z_offset;
				v2 = p1 - (norm * inner_line_width) + inner_z_offset;
				v3 = p2 - (norm * inner_line_width) + inner_z_offset;
				v4 = p2 + (norm * inner_line_width) + inner_z_offset;
				
				// Store
				vstart = _verts.size;
				_verts.Add(v1);
				_verts.Add(v2);
				_verts.Add(v3);
				_verts.Add(v4);
				
				// Add tris
				_tris.Add(vstart);
				_tris.Add(vstart + 1);
				_tris.Add(vstart + 2);
				
				_tris.Add(vstart + 2);
				_tris.Add(vstart + 3);
				_tris.Add(vstart);
				
				// Add colours
				Color c1 = MonoSingleton<GameView>.Instance.currentPalette.GetCellColour(BoardCell.CellType.TYPE3);
				if(_ending_anim_weight > 0.0f) {
					c1 = Color.Lerp(c1, MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour(), _ending_anim_weight);
				}
				for(int j=0; j<4; ++j) {
					_colours.Add(c1);
				}
			}
		}

		// Set mesh
		gen_mesh.vertices = _verts.ToArray();
		gen_mesh.triangles = _tris.ToArray();
		gen_mesh.colors = _colours.ToArray();
		_MeshFilter.mesh = gen_mesh;
	}
}
