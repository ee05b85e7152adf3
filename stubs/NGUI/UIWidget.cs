// Stand-in for the UI library's widgets (NGUI): UIWidget, UISprite, UILabel and UIAtlas. They
// keep what a screen would show (text, sprite name, alpha, colour); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public Color color = Color.white;

	/// <summary>The library re-finds the panel that draws the widget; with no drawing there is nothing to redo.</summary>
	public void ParentHasChanged ()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;

	/// <summary>The library sizes the widget to its sprite's pixels; with no images there is no size to take.</summary>
	public void MakePixelPerfect ()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
}
