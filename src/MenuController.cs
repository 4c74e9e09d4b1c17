/*
 * Opens UI windows by instantiating the prefab from Resources whose name matches the Window value.
 * It can first clear every window under parent, or stack the new one on top. Windows can also be
 * queued and opened one at a time, and the queue_isEmpty callback fires once the queue runs dry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	public GameObject parent;
	public delegate void MenuControllerDelegate ();
	public MenuControllerDelegate queue_isEmpty;
	public static MenuController   runtime;


	/// <summary>
	/// Static, so queued windows outlive this instance and carry over to the next controller.
	/// </summary>
	static Queue<Window> WindowQueue = new Queue<Window>();

	Transform  win_add;

	public enum Window{LevelSelect, StartLevel, GameInterface, TaskWindow,CongratulationWin, WinWindow , LooseWindow, TryAgain, PauseWin, NomoreLifeWin , BuyGoldWin,QuitConfirm,BostWin,
		OptionsWindow,ChapterPassWin,NotenoughStarsWin,NewBostWin,RewardWindow, OpenGateWindow,HelpWindow,CreditsWindow,WarningWindow,ThanksWindow,ComingSoon
	};

	public Window prewWindow;
	void Awake()
	{
		runtime = this;

	}

	// Use this for initialization
	void Start () {
		// Outside play mode the controller disables itself. In the "Game" scene it freezes time
		// until something resets timeScale.
		if(!GenWindow.isPlayMode)
		{
			this.enabled = false;
		}else
		if(Application.loadedLevelName=="Game")Time.timeScale = 0;

	}

	public void AddWindowToQueue(Window win)
	{
	
		WindowQueue.Enqueue(win);


	}
	public bool OpenNextWindowQueue()
	{
		if(WindowQueue.Count>0)
		{
			OpenWindow(WindowQueue.Dequeue(), true);
			return true;
		}
		else
		{
			// Fires on every call that finds the queue empty, not only once.
			if(queue_isEmpty!= null)queue_isEmpty();
		}
		return false;

	}


	public void OpenWindow(Window win, bool popUp=true)
	{
			SoundController.SoundPlay("window",false);
			if(!popUp)
			{ 
				// DestroyImmediate removes children at once, so the loop sees the count shrink and
				// ends.
				while (parent.transform.childCount != 0)
				{
					DestroyImmediate (parent.transform.GetChild (0).gameObject);
				}
			}
		// The prefab must exist at Prefab/UI/ under exactly the enum value's name.
		win_add		=	(Instantiate(Resources.Load("Prefab/UI/" + win.ToString() )) as GameObject).transform;
		win_add.name = win.ToString();
		win_add.parent = this.parent.transform;
		win_add.transform.localPosition = Vector3.zero;
		win_add.transform.localScale = Vector3.one;


	}



	void OnDestroy()
	{
		runtime  = null;
	}
}
