/*
 * Gives this object's mesh filter the shared GameView's background mesh at start.
 */
using UnityEngine;

public class BackgroundCellView : MonoBehaviour {
  MeshFilter _MeshFilter;

  void Awake() {
    _MeshFilter = GetComponent<MeshFilter>();
  }

	void Start () {
    _MeshFilter.mesh = GameView.Instance.GetBackgroundMesh();
	}
}
