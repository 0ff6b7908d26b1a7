// Stand-in for the NGUI menu plug-in: the widgets that the game scripts touch, holding their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UIButton : MonoBehaviour
{
}

public class TweenColor : MonoBehaviour
{
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}
