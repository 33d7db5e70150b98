/*
 * Holds a note's name and the audio file string for it, both fixed once the constructor sets them.
 */
using System.Xml.Serialization;
using UnityEngine;

public class MusicNote {
  readonly string _name;
  readonly string _audioFile;

  public MusicNote(string name, string audioFile) {
    _name = name;
    _audioFile = audioFile;
  }

  public string Name {
    get { return _name; }
  }

  public string audioFile {
    get { return _audioFile; }
  }
}
