using System;

//------------------------------------------------------------------------------
//	IntVector2
//		A grid position or size. A value type: callers keep copies, edit x/y in
//		place and use it as a HashSet/Dictionary key. Public fields, so
//		XmlSerializer reads and writes it (GenTheme.size_min).
//------------------------------------------------------------------------------
[Serializable]
public
struct IntVector2
{
	public int x;
	public int y;

	public static IntVector2 zero { get { return new IntVector2(0, 0); } }

	public IntVector2(int a_X, int a_Y)
	{
		x = a_X;
		y = a_Y;
	}

#region OPERATORS

	public static bool operator ==(IntVector2 a_A, IntVector2 a_B)
	{
		return a_A.x == a_B.x && a_A.y == a_B.y;
	}

	public static bool operator !=(IntVector2 a_A, IntVector2 a_B)
	{
		return !(a_A == a_B);
	}

	public static IntVector2 operator +(IntVector2 a_A, IntVector2 a_B)
	{
		return new IntVector2(a_A.x + a_B.x, a_A.y + a_B.y);
	}

	public static IntVector2 operator -(IntVector2 a_A, IntVector2 a_B)
	{
		return new IntVector2(a_A.x - a_B.x, a_A.y - a_B.y);
	}

#endregion

	public override bool Equals(object a_Other)
	{
		if(!(a_Other is IntVector2))
			return false;
		return this == (IntVector2)a_Other;
	}

	public override int GetHashCode()
	{
		return (x * 397) ^ y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
