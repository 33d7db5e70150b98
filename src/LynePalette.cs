using UnityEngine;

/// <summary>
/// A colour scheme (data asset): background, positive (completion) and negative (error) colours,
/// and per cell type a fill colour and an alternative (path and outline) colour.
/// </summary>
public class LynePalette : ScriptableObject
{
	public Color background = new Color(0f, 0f, 0f, 1f);
	public Color positive = new Color(1f, 1f, 1f, 1f);
	public Color negative = new Color(1f, 0f, 0f, 1f);

	public Color multi = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color type1 = new Color(1f, 1f, 1f, 1f);
	public Color type2 = new Color(1f, 1f, 1f, 1f);
	public Color type3 = new Color(1f, 1f, 1f, 1f);

	public Color multiAlt = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color type1Alt = new Color(1f, 1f, 1f, 1f);
	public Color type2Alt = new Color(1f, 1f, 1f, 1f);
	public Color type3Alt = new Color(1f, 1f, 1f, 1f);

	public Color GetBackgroundColour()
	{
		return background;
	}

	public Color GetPositiveColour()
	{
		return positive;
	}

	public Color GetNegativeColour()
	{
		return negative;
	}

	/// <summary>
	/// NULL (no cell) gives the background colour.
	/// </summary>
	public Color GetCellColour(BoardCell.CellType a_Type)
	{
		switch (a_Type)
		{
			case BoardCell.CellType.MULTI:	return multi;
			case BoardCell.CellType.TYPE1:	return type1;
			case BoardCell.CellType.TYPE2:	return type2;
			case BoardCell.CellType.TYPE3:	return type3;
			default:						return background;
		}
	}

	public Color GetCellAltColour(BoardCell.CellType a_Type)
	{
		switch (a_Type)
		{
			case BoardCell.CellType.MULTI:	return multiAlt;
			case BoardCell.CellType.TYPE1:	return type1Alt;
			case BoardCell.CellType.TYPE2:	return type2Alt;
			case BoardCell.CellType.TYPE3:	return type3Alt;
			default:						return background;
		}
	}
}
