using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The C major scale and two of its modes. Each note played is picked from the steps the current
/// mode allows after the last one, and played through AudioController ("note_c4" ..., with "_lp"
/// for the muffled variant used by UI buttons).
/// </summary>
public class CMajorModes {
  const string _lowpass_suffix = "_lp";

  // C4 to D5: the eight steps of the Ionian (from C) and Dorian (from D) modes.
  readonly MusicNote[] _notes = new MusicNote[] {
    new MusicNote("C4", "note_c4"),
    new MusicNote("D4", "note_d4"),
    new MusicNote("E4", "note_e4"),
    new MusicNote("F4", "note_f4"),
    new MusicNote("G4", "note_g4"),
    new MusicNote("A4", "note_a4"),
    new MusicNote("B4", "note_b4"),
    new MusicNote("C5", "note_c5"),
    new MusicNote("D5", "note_d5"),
  };

  readonly MusicMode _ionian;
  readonly MusicMode _dorian;

  MusicMode _mode;
  int _step;

  public CMajorModes() {
    // logic[i]: the steps (0 = the mode's first note, 7 = its octave) that may follow step i.
    List<List<int>> logic = new List<List<int>> {
      new List<int> { 1, 2, 4, 7 },
      new List<int> { 0, 2, 4 },
      new List<int> { 0, 1, 3, 4 },
      new List<int> { 1, 2, 4 },
      new List<int> { 0, 2, 3, 5, 7 },
      new List<int> { 3, 4, 6 },
      new List<int> { 4, 5, 7 },
      new List<int> { 4, 5, 6 },
    };
    _ionian = new MusicMode(0, logic);
    _dorian = new MusicMode(1, logic);
    SetMode(_ionian);
  }

  public MusicMode IONIAN {
    get { return _ionian; }
  }

  public MusicMode DORIAN {
    get { return _dorian; }
  }

  /// <summary>
  /// Starts the mode from its first note.
  /// </summary>
  public void SetMode(MusicMode mode) {
    _mode = mode;
    _step = 0;
  }

  public void PlayNote(bool lowpass) {
    List<int> next = _mode.logic[_step];
    _step = next[Random.Range(0, next.Count)];

    MusicNote note = _notes[_mode.position + _step];
    AudioController.Play(lowpass ? note.audioFile + _lowpass_suffix : note.audioFile, (Transform)null);
  }
}
