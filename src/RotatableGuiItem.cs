using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the meter can be placed and previewed in the editor without entering
/// play mode.
/// </summary>
[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour 
{

	/// <summary>
	/// The texture of the object.
	/// </summary>
	public Texture2D texture;
	/// <summary>
	/// The angle to rotate the texture.
	/// </summary>
	public float angle;
	/// <summary>
	/// The size of the rect.
	/// </summary>
	public Vector2 size = new Vector2(128.0f, 128.0f);
	/// <summary>
	/// The rect that is where the texture will be drawn.
	/// </summary>
	private Rect rect;
	/// <summary>
	/// The pivot to rotate the texture around.
	/// </summary>
	private Vector2 pivot;
	/// <summary>
	/// The pos where the rect will be drawn.
	/// </summary>
	private Vector2 pos = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// Local alpha of the texture.
	/// </summary>
	private float alpha = 1.0f;

	/// <summary>
	/// How quickly the meter should fade away when the radio turns on.
	/// </summary>
	public float DisapateRate = 0.005f;

	/// <summary>
	/// Sets the initial settings of the meter
	/// </summary>
	private void Start()
	{
		UpdateSettings();
	}

	/// <summary>
	/// Update the real size and position of the meter
	/// </summary>
	private void UpdateSettings()
	{
		// Only x and y of the local position are used; the rect is centred on that point. For size
		// 128x128 at (200,100) the rect spans 136..264 by 36..164.
		pos = new Vector2(transform.localPosition.x, transform.localPosition.y);

		rect = new Rect(pos.x - (size.x * 0.5f), pos.y - (size.y * 0.5f), size.x, size.y);

		// The pivot is the rect's centre, so the texture spins in place rather than around a
		// corner.
		pivot = new Vector2( rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f );
	}

	/// <summary>
	/// Renders the meter
	/// </summary>
	void OnGUI()
	{
		// Nothing is drawn while a fade is running or the game is paused; alpha is also left
		// unchanged during those frames.
		FadeStage f = FadeStage.Instance();
		if(f && f.IsFading())
		{
			return;
		}
		else if(PauseMenu.IsPaused)
		{
			return;
		}

		RadioManager radio = RadioManager.Instance();
		// Any non-empty station name fades the meter out; an empty name fades it back in. The step
		// is per OnGUI call, so at the default 0.005 a full fade takes about 200 calls.
		if(radio && radio.GetCurrentStation() != string.Empty)
		{
			if(alpha > 0.0f)
			{
				alpha -= DisapateRate;
			}
		}
		else
		{
			if(alpha < 1.0f)
			{
				alpha += DisapateRate;
			}
		}

		// GUI.color is shared by all later GUI drawing in this pass, so other items drawn after
		// this one inherit this alpha.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		if(Application.isEditor)
		{
			// In the editor the rect is rebuilt every call so that moving the object or changing
			// size shows at once; in a build it is fixed after Start.
			UpdateSettings();

		}

		// RotateAroundPivot changes the global GUI matrix; restoring it keeps the rotation from
		// applying to everything drawn afterwards.
		Matrix4x4 backup = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture(rect, texture);
		GUI.matrix = backup;
	}
}
