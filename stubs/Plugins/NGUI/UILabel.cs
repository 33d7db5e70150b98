// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>Text widget. The text stays a plain string; nothing is rasterised.</summary>
public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }
	public enum Crispness { Never, Always }

	string mText = "";
	int mFontSize = 16;
	Font mTrueTypeFont;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText != value) { mText = value; MarkAsChanged(); }
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { if (mTrueTypeFont != value) { mTrueTypeFont = value; MarkAsChanged(); } }
	}

	public Overflow overflowMethod { get; set; }

	public Crispness keepCrispWhenShrunk { get; set; }

	/// <summary>
	/// Sizes the widget to its text. No glyph metrics here: each character is taken as half the
	/// font size wide and each line as one font size high.
	/// </summary>
	public void AssumeNaturalSize()
	{
		string[] lines = mText.Split('\n');
		int longest = 0;
		foreach (string line in lines) if (line.Length > longest) longest = line.Length;
		width = Mathf.Max(2, Mathf.RoundToInt(longest * mFontSize * 0.5f));
		height = Mathf.Max(2, lines.Length * mFontSize);
	}
}
