using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the level tutorials that open after the TaskWindow: the TutorialGame with its pages (each an animator
/// whose hand the page's MiniTutorial plays once it shows), the text label that the page's Localization key fills, and
/// Next. Tutorials 2, 7, 9, 14, 19 and 61 hide after their first page until a ball hits the boost they teach (up to 19
/// the one whose unlock level comes next; 61 the small ball, which no level unlocks); 5 hands over the aim when it
/// ends; 13 keeps the enemy away while it shows.
/// </summary>
static class TutorialsPrefab
{
	[Prefab("Prefab/Tutorial/tutorial_2")]
	static GameObject Tutorial2() { return Tutorial(2, GlobalDataKeeper.BoostType.Score_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_5")]
	static GameObject Tutorial5() { return Tutorial(5, GlobalDataKeeper.BoostType.Aim_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_7")]
	static GameObject Tutorial7() { return Tutorial(7, GlobalDataKeeper.BoostType.Increase_ball_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_9")]
	static GameObject Tutorial9() { return Tutorial(9, GlobalDataKeeper.BoostType.Double_ball_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_13")]
	static GameObject Tutorial13() { return Tutorial(13, GlobalDataKeeper.BoostType.Aim_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_14")]
	static GameObject Tutorial14() { return Tutorial(14, GlobalDataKeeper.BoostType.Open_urn_bost, 3); }

	[Prefab("Prefab/Tutorial/tutorial_19")]
	static GameObject Tutorial19() { return Tutorial(19, GlobalDataKeeper.BoostType.Fire_ball_bost, 2); }

	[Prefab("Prefab/Tutorial/tutorial_61")]
	static GameObject Tutorial61() { return Tutorial(61, GlobalDataKeeper.BoostType.Decrese_ball_bost, 2); }

	static GameObject Tutorial(int number, GlobalDataKeeper.BoostType type, int pages)
	{
		var root = new GameObject("tutorial_" + number);
		var chapters = new Animator[pages];
		var texts = new string[pages];
		for (int i = 0; i < pages; i++)
		{
			var page = Inspector.Node("Page" + (i + 1), root.transform);
			chapters[i] = page.AddComponent<Animator>();
			AnimationEvents.Add(chapters[i], "", "PlayAnim", 0.5f);
			var hand = Inspector.Node("Hand", page.transform).AddComponent<Animator>();
			page.AddComponent<MiniTutorial>().Set("allanim", new[] { new AnimatorLauncher { anim = hand, stateName = "tap" } });
			texts[i] = "Tutorial" + number + "_" + i;
		}
		var tutorial = root.AddComponent<TutorialGame>();
		tutorial.curType = type;
		tutorial.Set("tutorialNumber", number).Set("text", View.Label(root.transform, "Text")).Set("chapterCount", chapters).Set("texts", texts);
		View.Button(root.transform, "btnNext", tutorial, "BtnNextClick");
		return root;
	}
}
