/*
 * Routes scene changes through a "Preloader" scene, which shows a level background, loads the
 * requested scene asynchronously and activates it once its timer passes three seconds. On first
 * launch it instead shows two logos in turn, two seconds each, while the client initialises.
 * LogoEnd and ClienWorckEnd each call Start again, and whichever of them runs second goes on to
 * loading. A move to "LevelSelect" first waits for the client to send its data. levelToload,
 * firtLaunch and clientworkend are static, so they survive the scene reload.
 */
using UnityEngine;
using System.Collections;

public class AnimatedPreloader : MonoBehaviour 
{
	AsyncOperation async;
	bool canLoad;
	public static string levelToload = string.Empty;
	static bool firtLaunch = true;
	/// <summary>
	/// Stores the target statically and opens the preloader scene, whose Start reads it back.
	/// </summary>
	public static void LoadLevel(string levelName)
	{
		levelToload = levelName;
		Application.LoadLevel("Preloader");
	}
	
	[SerializeField]
	Transform gdk;
	[SerializeField]
	GameObject PreloaderParent;
	[SerializeField]
	GameObject BELLEROLogo;
	[SerializeField]
	GameObject LorvozaLogo;
	[SerializeField]
	UITexture background;

	void Start()
	{
		Time.timeScale = 1;
		PlayerPrefsX.Save();
		SoundController.SoundStop("dance");
		SoundController.SoundStop("win");


		if(!firtLaunch)
		{
			// Groups levels by 15, so levels 1-15 give 0 and level 16 gives floor(15/15)=1. Above
			// 10000 the ten-thousands digit decides instead: 20005 gives 20005/10000-1=1.
			int bg = Mathf.FloorToInt( (GlobalDataKeeper.curLevel - 1f) / 15f);
			if(GlobalDataKeeper.curLevel > 10000)
			{
				bg = GlobalDataKeeper.curLevel / 10000 - 1;
			}
			Object load = Resources.Load("LevelBackground/BG_" + bg.ToString());
			if(load != null)
			{
				background.mainTexture = load as Texture;
			}
			else
			{
				Debug.LogError("Error To load BG_" + bg.ToString());
			}

			// An empty target means no scene was requested, so the main menu is loaded with the
			// loading view shown.
			if(levelToload == string.Empty)
			{
				LorvozaLogo.SetActive(false);
				BELLEROLogo.SetActive(false);
				PreloaderParent.SetActive(true);
				levelToload = "MainMenu";
			}
		


			if(GlobalDataKeeper.runtime == null)
				Instantiate(gdk);
			// Loading is held back until the client reports its data as sent; ContinueLoad then
			// resumes it.
			if(levelToload == "LevelSelect" && GlobalDataKeeper.runtime != null)
			{
				Client.runtime.dataIsSend = ContinueLoad;
				Client.runtime.SendData();
				return;
			}

			// StartCoroutine runs LoadScene up to its first yield at once, so async is already set
			// when the next line holds back activation.
			StartCoroutine(LoadScene());
			async.allowSceneActivation = false;
			canLoad = true;
		}
		else
		{
			LorvozaLogo.SetActive(true);
			BELLEROLogo.SetActive(false);
			PreloaderParent.SetActive(false);
			// Client initialisation runs during the logos; its callback is cleared in
			// ClienWorckEnd so it runs only once.
			Client.runtime.versionChecked = ClienWorckEnd;
			Client.runtime.Init();
		}
	}
	static bool clientworkend;
	float timer;
	/// <summary>
	/// Clears firtLaunch so Update stops cycling logos and a later ClienWorckEnd goes straight into
	/// Start.
	/// </summary>
	void LogoEnd()
	{

		firtLaunch = false;
		if(clientworkend)
		{
			Start();
		}
	}
	
	void ClienWorckEnd()
	{
			Kontagent.ApplicationStart();
			Client.runtime.versionChecked = null;
			clientworkend = true;
			if(!firtLaunch) Start();

	}

	IEnumerator LoadScene()
	{
		if(levelToload == string.Empty)
			yield break;
		async = Application.LoadLevelAsync(levelToload);
		yield return async;
	}

	void ContinueLoad()
	{
		Client.runtime.dataIsSend = null;
		StartCoroutine(LoadScene());
		async.allowSceneActivation = false;
		canLoad = true;
	}

	void Update()
	{
		timer += Time.deltaTime;
		// Every two seconds the first logo gives way to the second, and the second ends the intro.
		if(firtLaunch && timer >= 2.0f)
		{
			timer = 0;
			if(LorvozaLogo.activeSelf)
			{
				LorvozaLogo.SetActive(false);
				BELLEROLogo.SetActive(true);
			} 
			else
				if(BELLEROLogo.activeSelf)
			{
				// The loading view is shown only if the client is still working, since otherwise
				// Start runs at once.
				if(!clientworkend)
				{
					BELLEROLogo.SetActive(false);
					PreloaderParent.SetActive(true);
				}
				LogoEnd();
			}
			
		}

		// The timer counts from scene start, so activation waits for 3 seconds even if loading
		// finishes sooner.
		if(async != null && canLoad && timer > 3.0f)
		{
			canLoad = false;
			SwitchScene();
		}
	}

	void SwitchScene()
	{
		if(async != null)
		{
			async.allowSceneActivation = true;
		}
	}
}
