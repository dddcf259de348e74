using UnityEngine;

/// <summary>
/// A bar with a current and a maximum value, drawn from a background and a thumb texture, horizontal
/// or vertical and turned by a rotation.
/// </summary>
public class ScrollBarEssentials
{
	public Rect scrollBarDimens;
	public Rect scrollBarThumbDimens;
	public bool vertical;
	public Texture scrollBarBackground;
	public Texture scrollBarThumb;
	public float rotation;
	public float current_value;
	public float max_value;

	public ScrollBarEssentials (Rect sb_dimen, bool vbar, Texture sb_bt, Texture st, float rot)
	{
		scrollBarDimens = sb_dimen;
		vertical = vbar;
		scrollBarBackground = sb_bt;
		scrollBarThumb = st;
		rotation = rot;
	}

	public ScrollBarEssentials (Rect sb_dimen, Rect sbs_dimen, bool vbar, Texture sb_bt, Texture st, float rot) : this (sb_dimen, vbar, sb_bt, st, rot)
	{
		scrollBarThumbDimens = sbs_dimen;
	}

	protected virtual int DetermineMaxVal (int value)
	{
		return value;
	}

	public virtual void IncrimentBar (float value)
	{
		ProcessValue (value);
	}

	protected void ProcessValue (float value)
	{
		current_value += value;
	}
}
