/*
 * Assigns the shared GameView's background connection mesh to this object's mesh filter at start.
 */
using UnityEngine;

public class BackgroundConnectionView : MonoBehaviour {
  MeshFilter _MeshFilter;

  void Awake() {
    _MeshFilter = GetComponent<MeshFilter>();
  }

	void Start () {
    _MeshFilter.mesh = GameView.Instance.GetBackgroundConnectionMesh();
	}
}
