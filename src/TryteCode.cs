/*
 * Asset storing tryte codes; GetTryteName reads _special_id, -1 meaning not special.
 */
using UnityEngine;

public class TryteCode : ScriptableObject {

    public TryteCodeObject[] _codes;

}

[System.Serializable]
public class TryteCodeObject {

    public bool[] _small;
    public bool[] _large;
    public int _special_id = -1;

}
