/*
 * Builds the help window prefab: three page nodes, each with a text label, plus a page-number
 * label and next, previous and close buttons, with the pages, counter and buttons bound to one
 * HelpWindow.
 */
using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the help window, three pages with the page counter, next/previous and close.
/// </summary>
static class HelpWindowPrefab
{
	[Prefab("Prefab/UI/HelpWindow")]
	static GameObject Build()
	{
		var root = new GameObject("HelpWindow");
		var win = root.AddComponent<HelpWindow>();
		var pages = new GameObject[3];
		// Names and texts use the 1-based index, so i = 0 yields Page1 and page 1.
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i] = Inspector.Node("Page" + (i + 1), root.transform);
			View.Label(pages[i].transform, "Text", "How to play, page " + (i + 1));
		}
		win.Set("uiTween", View.OpenTween(root)).Set("numPageText", View.Label(root.transform, "PageNumber")).Set("pages", pages);
		View.Button(root.transform, "btnNext", win, "BtnNextClick");
		View.Button(root.transform, "btnPrew", win, "BtnPrewClick");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
