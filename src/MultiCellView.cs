/*
 * Cell view that shows up to four pip meshes, one filled in the positive colour for each crossing
 * counted so far. InitView builds every pip from the shared pip shape in the background colour,
 * hides pips beyond the cell's maxNumCrossing, and centres the first pip when there is only one.
 * UpdateMesh recolours pips only when the board's crossing count changes. StartNegAnim fades the
 * unfilled pips (or all of them once the cell is complete) from the negative colour to the
 * background or positive colour. Every method returns early while _enabled is false.
 */
using UnityEngine;
using Holoville.HOTween;

public class MultiCellView : CellView 
{
	public MeshFilter[] pips;
	/// <summary>
	/// The crossing count last painted onto the pips; InitView sets it to 0 to match the freshly
	/// built pips.
	/// </summary>
	int _PrevNumCrossing;
	Tweener _NegPipTweener;

	Vector3 _FirstLocalPos = Vector3.zero;

	[HideInInspector]
	public Color _PipAnimColour = Color.white;			// for animating colour

	// ================ INIT ================
	protected override void Awake()
	{
		base.Awake();

		// Keeps the first pip's designed position, so it can be restored after a single-pip layout
		// has centred it.
		_FirstLocalPos = pips[0].transform.localPosition;
	}

	public override void InitView(BoardCell a_CellDef, IntVector2 a_Pos)
	{
		if (!_enabled) return;

		base.InitView(a_CellDef, a_Pos);

		Mesh current_mesh = null;

		GameView.Shape pipShape = GameView.Instance.GetMultiPip();

		foreach (MeshFilter mf in pips)
		{
			// create filled shape
			current_mesh = mf.mesh;
			if (current_mesh == null)
			{
				current_mesh = new Mesh();
			}

			Color[] mesh_colours = new Color[pipShape._Verts.Length];

			Color rgb = GameView.Instance.currentPalette.GetBackgroundColour();
			for (int i=0 ; i < mesh_colours.Length ; i++)
			{
				mesh_colours[i] = rgb;
			}

			current_mesh.vertices = pipShape._Verts;
			current_mesh.triangles = pipShape._Tris;
			current_mesh.colors = mesh_colours;

			mf.mesh = current_mesh;

			mf.GetComponent<MeshRenderer>().enabled = true;
		}

		// Requires at least four pips; for example, a maxNumCrossing of 2 hides pips 2 and 3.
		for (int i = 0 ; i < 4 ; i++)
		{
			if (i >= a_CellDef.maxNumCrossing)
			{
				pips[i].GetComponent<MeshRenderer>().enabled = false;
			}
		}

		if (a_CellDef.maxNumCrossing == 1)
		{
			// Centres the only pip in x and y but keeps its original depth.
			pips[0].transform.localPosition = Vector3.zero + new Vector3(0, 0, _FirstLocalPos.z);
		}
		else
		{
			pips[0].transform.localPosition = _FirstLocalPos;
		}
		_PrevNumCrossing = 0;
	}

	// ================= ANIMATION ================
	public override void StartNegAnim()
	{
		if (!_enabled) return;

		base.StartNegAnim();

		// tween the pips
		if (_NegPipTweener != null && !_NegPipTweener.isComplete) return;

		_PipAnimColour = GameView.Instance.currentPalette.GetNegativeColour();
		Color end_colour = GameView.Instance.currentPalette.GetBackgroundColour();
		if (_CellComplete)
		{
			end_colour = GameView.Instance.currentPalette.GetPositiveColour();
		}

		TweenParms TweenParms = new TweenParms();
		TweenParms.NewProp("_PipAnimColour", end_colour);
		TweenParms.Ease(EaseType.EaseOutQuad);
		TweenParms.OnUpdate(OnNegPipAnimUpdate);
		_NegPipTweener = HOTween.To(this, 1f, TweenParms);
	}

	void OnNegPipAnimUpdate()
	{
		if (!_enabled) return;

		if (_CellComplete)
		{
			for (int i = 0 ; i < 4 ; i ++)
			{
				ColourPip(i, _PipAnimColour);
			}
		}
		else
		{
			// Only pips past the current count flash; with one crossing that means pips 1 to 3.
			int currNumCrossing = GameBoard.Instance.GetNumCrossing(_CellPos);
			for (int i = currNumCrossing ; i < 4 ; i ++)
			{
				ColourPip(i, _PipAnimColour);
			}
		}
	}
		
	protected override void OnGameEndEnter()
	{
		if (!_enabled) return;

		base.OnGameEndEnter();
	}

	// ================ RUNTIME ===============
	protected override void UpdateMesh()
	{
		if (!_enabled) return;

		// get the number of pips that should be filled
		int currNumCrossing = GameBoard.Instance.GetNumCrossing(_CellPos);

		if (currNumCrossing != _PrevNumCrossing)
		{
			// kill any negative anim occuring
			if (_NegPipTweener != null && !_NegPipTweener.isComplete)
				_NegPipTweener.Complete();

			_PrevNumCrossing = currNumCrossing;

			Color bg_col = GameView.Instance.currentPalette.GetBackgroundColour();
			Color on_col = GameView.Instance.currentPalette.GetPositiveColour();

			// A count above 4 matches no branch, so the pips keep their previous colours.
			if (currNumCrossing == 0)
			{
				ColourPip(0, bg_col);
				ColourPip(1, bg_col);
				ColourPip(2, bg_col);
				ColourPip(3, bg_col);
			}
			else if (currNumCrossing == 1)
			{
				ColourPip(0, on_col);
				ColourPip(1, bg_col);
				ColourPip(2, bg_col);
				ColourPip(3, bg_col);
			}
			else if (currNumCrossing == 2)
			{
				ColourPip(0, on_col);
				ColourPip(1, on_col);
				ColourPip(2, bg_col);
				ColourPip(3, bg_col);
			}
			else if (currNumCrossing == 3)
			{
				ColourPip(0, on_col);
				ColourPip(1, on_col);
				ColourPip(2, on_col);
				ColourPip(3, bg_col);
			}
			else if (currNumCrossing == 4)
			{
				ColourPip(0, on_col);
				ColourPip(1, on_col);
				ColourPip(2, on_col);
				ColourPip(3, on_col);
			}
		}

		base.UpdateMesh();
	}

	void ColourPip(int a_Pip, Color a_Colour)
	{
		if (!_enabled) return;

		MeshFilter pipMesh = pips[a_Pip];

		// Builds one colour per vertex of this pip's mesh, giving the whole pip a flat fill.
		Color[] mesh_colours = new Color[pipMesh.mesh.vertices.Length];

		for (int i=0 ; i < mesh_colours.Length ; i++)
		{
			mesh_colours[i] = a_Colour;
		}

		pipMesh.mesh.colors = mesh_colours;
	}
}
