/*
 * Averages the frame rate over each updateInterval and shows it as the label of a toggle button.
 * While the toggle is on, extra buttons appear that depend on the loaded scene. In "Game" they set
 * the score to a star threshold, add balls or add gold. In "LevelSelect" they open, unlock or
 * reset levels through GlobalDataKeeper and then reload the scene so the change shows.
 */
using UnityEngine;

// It calculates frames/second over each updateInterval,
// so the display does not keep changing wildly.
//
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame.

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private string text;
    /// <summary>
    /// Flipped by the FPS button; it shows or hides the scene's debug buttons.
    /// </summary>
    bool showBtn = false;
	
	void Start()
	{
		timeleft = updateInterval;  
	}
    void OnGUI()
    {
        // Pushes the whole button column 200 pixels down the screen.
        GUILayout.Space(200);
        if (GUILayout.Button(text))
        {
            if (showBtn)
            {
                showBtn = false;
            }
            else
            {
                showBtn = true;

            }

        }
        if (showBtn && Application.loadedLevelName == "Game")
        {
            GUILayout.BeginVertical();
            if (GUILayout.Button("Win 1 star"))
            {
              
                // The score is set to exactly the first star threshold, and movement is stopped
                // before the congratulation window opens. The second and third buttons do the same
                // with starScore[1] and starScore[2].
                GameUI.runtime.Score = GameController.runtime.levelSetting.starScore[0];
                GameController.canMoving = false;
                MenuController.runtime.OpenWindow(MenuController.Window.CongratulationWin,true);
               
            }
            if (GUILayout.Button("Win 2 star"))
            {
              
                GameUI.runtime.Score = GameController.runtime.levelSetting.starScore[1];
                GameController.canMoving = false;
                MenuController.runtime.OpenWindow(MenuController.Window.CongratulationWin, true);
                
            }
            if (GUILayout.Button("Win 3 star"))
            {
             
                GameUI.runtime.Score = GameController.runtime.levelSetting.starScore[2];
               GameController.canMoving = false;
                MenuController.runtime.OpenWindow(MenuController.Window.CongratulationWin, true);
               
            }
            if (GUILayout.Button("Get 3 bals"))
            {
                Launcher.runtime.IncreaseBullet(3);
            }
            if (GUILayout.Button("Get 100 gold"))
            {
                GlobalDataKeeper.goldCount += 100;
            }
            GUILayout.EndVertical();
        }
        if (showBtn && Application.loadedLevelName == "LevelSelect")
        {
            GUILayout.BeginVertical();
            if (GUILayout.Button("Open Next lvl"))
            {
               GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(3);
               Application.LoadLevel(Application.loadedLevel);
               Levelbtn.animationIsplaing = false;
            }
            if (GUILayout.Button("Open Chapter"))
            {
                // Each pass marks the current level with status 3, opens the next one, sets any
                // bonus level of level i to 0 and advances curLevel. The bound is recomputed from
                // the new curLevel on every pass. For example, with curLevel 5 and a bound of 8,
                // passes run for i = 5, 6 and 7.
                for (int i = GlobalDataKeeper.curLevel; i < LevelSelect.runtime.GetNearestLastChapterLevel(GlobalDataKeeper.curLevel);i++ )
                {
                    GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(3);
                    if (LevelSelect.runtime.allLevel.ContainsKey(i)  && LevelSelect.runtime.allLevel[i].GetBonusLevel() != null)
                    {
                        GlobalDataKeeper.runtime.levelStatus[LevelSelect.runtime.allLevel[i].GetBonusLevel().GetLevelNumber()] = 0;
                    }
                    GlobalDataKeeper.curLevel++;
                    Levelbtn.animationIsplaing = false;
                }
                Application.LoadLevel(Application.loadedLevel);
            }
            if (GUILayout.Button("Open All lvl"))
            {
                // The keys are copied to a new list first, because writing dictionary entries
                // while enumerating its Keys can throw.
                foreach (var i in new System.Collections.Generic.List<int>(GlobalDataKeeper.runtime.levelStatus.Keys))
                {
                    GlobalDataKeeper.runtime.levelStatus[ i] = 3;
                }
                foreach (var i in new System.Collections.Generic.List<string>(GlobalDataKeeper.runtime.wallStatus.Keys))
                {
                    GlobalDataKeeper.runtime.wallStatus[i] = 1;
                }
                // openedLevel becomes the number of entries in levelStatus.
                GlobalDataKeeper.openedLevel = GlobalDataKeeper.runtime.levelStatus.Count;
                Levelbtn.animationIsplaing = false;
                Application.LoadLevel(Application.loadedLevel);
            }

            if (GUILayout.Button("Close All lvl"))
            {
                // Wipes saved PlayerPrefsX data, resets curLevel to 1, clears the walls and
                // reloads the debug data before the scene reloads.
                PlayerPrefsX.DeleteAll();
                GlobalDataKeeper.curLevel = 1;
                GlobalDataKeeper.runtime.wallStatus.Clear();
                GlobalDataKeeper.runtime.LoadDebug();
                Levelbtn.animationIsplaing = false;
                Application.LoadLevel(Application.loadedLevel);
            }
            if (GUILayout.Button("Get 100 Gold"))
            {
                GlobalDataKeeper.goldCount += 100;
            }
            if (GUILayout.Button("Get Life"))
            {
                GlobalDataKeeper.lifeCount = 5;
            }
            GUILayout.EndVertical();
        }

    }

	void Update()
	{
		// Sum all frame times
		timeleft -= (Time.deltaTime);
		// Adds this frame's rate scaled by timeScale. With deltaTime 0.02 and timeScale 1 that
		// adds 50, and a paused game adds 0.
		accum += (Time.timeScale/Time.deltaTime);
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			// fps is the mean of the per-frame rates. The "00" format has no effect on the string
			// argument, so the label reads like "FPS:59.87".
			text = System.String.Format("{0:00}:{1:F2}","FPS",fps );
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
