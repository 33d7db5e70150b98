/*
 * Each frame of the Game state, rebuilds a mesh arrow from the selected position along the last
 * path segment, in the selected colour. The arrow is an anti-aliased line plus a triangular tip,
 * and every vertex is then forced to z = MeshZPos. All inputs come from TargetManager on each
 * update, and only the reused lists carry over between frames.
 */
using UnityEngine;

public class LastTargetView : MonoBehaviour {

	private const float TargetWidth = 0.1f;
	private const float MeshZPos = 1f;				// better for controlled depth
	private const float _AnimSpeed = 2f;				// speed for adding segments

	MeshFilter _MeshFilter;

	Vector3 _LastSegment = Vector3.zero;

	// ======== mesh creation =========
	float aaWidth;

	BetterList<Vector3> _verts = new BetterList<Vector3>();
	BetterList<int> _tris = new BetterList<int>();
	BetterList<Color> _colours = new BetterList<Color>();

	// =========================================
	void Awake()
	{
		_MeshFilter = GetComponent<MeshFilter>();
	}
	
	// =========================================
	void Start () 
	{
		// The arrow is redrawn only while the Game state is updating.
		GSM.Instance[GSM.GameState.Game].EventUpdate += OnGameUpdate;

		TargetManager.Instance.EventGridUpdated += OnGridUpdated;
	}

	void OnGridUpdated()
	{
		_LastSegment = Vector3.zero;
	}

	// =========================================
	void OnGameUpdate()
	{		
		Mesh current_mesh = _MeshFilter.mesh;
		if (current_mesh == null)
		{
			current_mesh = new Mesh();
		}
		current_mesh.Clear();

		Vector3 lastSegment = TargetManager.Instance.GetLastSegment();

		Vector3 curr_pos = TargetManager.Instance.GetSelectedPos();

		Color drawCol = TargetManager.Instance.GetSelectedColor();

		_LastSegment = lastSegment;

		_verts.Clear();
		_tris.Clear();
		_colours.Clear();

		// draw a line from the selected pos
		float LineHalf = (TargetWidth / 2);
		// LineHalf * 2 gives back TargetWidth (0.1), and the base index is 0 because the lists
		// were just cleared.
		UtilShape.BuildLineAA(curr_pos, curr_pos + _LastSegment, LineHalf * 2f, aaWidth, drawCol, 0, ref _verts, ref _tris, ref _colours);

		// draw an arrow tip at the end of the line
		Vector3 p1_ = curr_pos + _LastSegment;					// arrow end
		Vector3 line_norm = (p1_ - curr_pos).normalized;
		// Rotates the direction 90° in the XY plane; with a direction of (1,0,0) this gives
		// (0,1,0), so the tip spans p1 ± (0, 0.05) with its point at p1 + (0.05, 0). A zero
		// segment normalises to zero, which collapses the tip to a single point.
		Vector3 perp_norm = new Vector3(-line_norm.y, line_norm.x, 0);
		// Taken after the line is built, so the three tip indices point at the vertices added just
		// below.
		int ind = _verts.size;
		_tris.Add(ind); _tris.Add(ind+1); _tris.Add(ind+2);
		_verts.Add(p1_ + (perp_norm * LineHalf));			// line start
		_verts.Add(p1_ + (line_norm * LineHalf));			// tip
		_verts.Add(p1_ - (perp_norm * LineHalf));			// line end
		_colours.Add(drawCol); _colours.Add(drawCol); _colours.Add(drawCol);

		// projected z position
		for (int i=0 ; i < _verts.size ; i++)
		{
			// Flattens every vertex to one depth so the arrow draws at a fixed z.
			_verts[i] = new Vector3(_verts[i].x, _verts[i].y, MeshZPos);
		}

		current_mesh.vertices = _verts.ToArray();
		current_mesh.triangles = _tris.ToArray();
		current_mesh.colors = _colours.ToArray();

		_MeshFilter.mesh = current_mesh;
	}
}
