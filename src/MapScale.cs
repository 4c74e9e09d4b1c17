using UnityEngine;

/// <summary>
/// Sits on the map: from the map's height it sets the bounds between which MainMenu and
/// LevelSelect may centre the view, so the map's edges never come on screen.
/// </summary>
public class MapScale : MonoBehaviour
{
	public static float CenterMapShift;
	public static float CenterMapShiftTop;

	[SerializeField]
	float mapBottom;
	[SerializeField]
	float mapTop;

	void Awake()
	{
		float halfScreen = Screen.height / 2f;
		CenterMapShift = mapBottom + halfScreen;
		CenterMapShiftTop = Mathf.Abs(mapTop - mapBottom) > 2 * halfScreen ? mapTop - halfScreen : CenterMapShift;
	}
}
