using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A comic (ComicsWindow): the picture, the phrase label, the dialog frames (0-5 for comic 1, 6 on for the others;
	/// each shows a placeholder label naming it) and the Next button.
	/// </summary>
	static void Comics()
	{
		MainCamera();
		var root = Inspector.Node("UI Root").transform;
		var comics = Inspector.Node("Comics", root).AddComponent<ComicsWindow>();
		var picture = Inspector.Node("Picture", comics.transform).AddComponent<UITexture>();
		var frames = new GameObject[9];
		for (int i = 0; i < frames.Length; i++)
		{
			frames[i] = Inspector.Node("Frame" + (i + 1), comics.transform);
			View.Label(frames[i].transform, "Art", "[frame " + (i + 1) + "]");
			frames[i].SetActive(false);
		}
		comics.Set("picture", picture).Set("textLable", View.Label(comics.transform, "Text", "", 0, -300)).Set("frameDialog", frames);
		View.Button(comics.transform, "btnNext", comics, "BtnNextClick", 400, -350);
	}
}
