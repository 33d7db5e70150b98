// Stand-in for the ClockStone Audio Toolkit's AudioController (not the real code): sound is a device,
// so this only records and prints what the game plays.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AudioController
{
	/// <summary>Every audio id played, in order (tests read and clear it).</summary>
	public static List<string> Played = new List<string>();

	/// <summary>Records audioID and prints "[Audio] id volume v" (v is AudioListener.volume, 0 when muted).</summary>
	public static AudioObject Play(string audioID, Transform parentObj)
	{
		Played.Add(audioID);
		Console.WriteLine("[Audio] " + audioID + " volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
		return new AudioObject();
	}
}

/// <summary>What AudioController.Play returns: here an empty handle.</summary>
public class AudioObject
{
}
