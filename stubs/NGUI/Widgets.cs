// Stand-in for NGUI (not the real library): widgets, sprites and atlases keep the values set on them.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public int depth { get; set; }
	public Pivot pivot { get; set; } = Pivot.Center;
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Filled }
	public enum FillDirection { Radial360 }
	float mFill = 1f;
	public Type type { get; set; }
	public FillDirection fillDirection { get; set; }
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
	public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

// A host fills spriteList (name, width, height) the way the atlas asset would.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
	public string name;
	public int width, height;
}
