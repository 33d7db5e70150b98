/*
 * Holds a fixed position and a nested integer list; the list is stored as passed, not copied, so
 * callers can still change it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MusicMode {
  readonly int _position;
  readonly List<List<int>> _logic;

  public MusicMode(int position, List<List<int>> logic) {
    _position = position;
    _logic = logic;
  }

  public int position {
    get { return _position; }
  }

  public List<List<int>> logic {
    get { return _logic; }
  }
}
