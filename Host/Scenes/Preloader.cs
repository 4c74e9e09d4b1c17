using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The first scene: the two logos and the loading view (AnimatedPreloader), the server client, and the persistent
	/// sound controller and text keeper. The GlobalDataKeeper prefab is handed to the preloader.
	/// </summary>
	static void Preloader()
	{
		MainCamera();
		Transform root;
		UIRoot(out root);
		var preloader = Inspector.Node("Preloader", root).AddComponent<AnimatedPreloader>();
		var background = Inspector.Node("Background", preloader.transform).AddComponent<UITexture>();
		var lorvoza = Inspector.Node("LorvozaLogo", preloader.transform);
		View.Label(lorvoza.transform, "Text", "[first logo]");
		var bellero = Inspector.Node("BELLEROLogo", preloader.transform);
		View.Label(bellero.transform, "Text", "[second logo]");
		// The logos show only on the first launch (AnimatedPreloader turns them on); later trips show the loading view.
		lorvoza.SetActive(false);
		bellero.SetActive(false);
		var loading = Inspector.Node("PreloaderParent", preloader.transform);
		View.Label(loading.transform, "Text", "Loading...");
		var gdk = Inspector.Prefab(() =>
		{
			var g = new GameObject("gdk");
			g.AddComponent<GlobalDataKeeper>();
			return g;
		});
		preloader.Set("gdk", gdk.transform).Set("PreloaderParent", loading).Set("BELLEROLogo", bellero)
			.Set("LorvozaLogo", lorvoza).Set("background", background);

		Inspector.Node("Client").AddComponent<Client>();

		var sound = Inspector.Node("SoundController").AddComponent<SoundController>();
		sound.music = Clips("menumusic", "gamemusic");
		sound.sound = Clips("achiev", "antiboost1", "atlet", "basket", "bonus", "bossdone", "bubble", "dance", "deleteitem1",
			"deleteitem2", "deleteitem3", "deleteitem4", "deleteitem5", "feerverk", "finalballfinish", "finalballstart", "hitboss",
			"koluchka", "krishka", "loose", "mehan", "openbasket", "opengate", "powerball", "rezina", "rickoshet", "star", "star2",
			"star3", "startball", "stena", "teleport", "win", "window");

		var texts = Inspector.Node("TextKeeper").AddComponent<TextKeeper>();
		texts.texts = System.Array.ConvertAll(Resources.LoadAll("Texts"), o => (TextAsset)o);
	}
}
