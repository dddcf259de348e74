// Stand-in for NGUI, the UI kit the scripts use: widgets, labels, sprites, panels and sliders keep
// the state the scripts set. NGUI's OnClick is a message the host sends.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
	float current = 1;
	public UIWidget foregroundWidget;
	/// <summary>Clamped to 0..1.</summary>
	public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}
