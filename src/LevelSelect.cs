/*
 * Drives the level map. It tallies stars and passed levels into GlobalDataKeeper, centers the map,
 * keeps the life, gold and door-progress labels current, and sequences the animations that follow
 * a level. These run as a callback chain: stars, the popup queue, an optional dialog, then either
 * a wall opening or a road animation, a drop-down and an avatar move that may open the start
 * window. cannotClick blocks input while the chain runs. Static fields carry state across visits,
 * and OnDestroy resets or saves them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelSelect : MonoBehaviour {

	public static LevelSelect runtime;
	[SerializeField]
	UILabel		lifeLable;
	[SerializeField]
	UILabel		goldLable;
	[SerializeField]
	UILabel		lifeTimer;
	[SerializeField]
	UILabel		keyLable;
	[SerializeField]
	UICenterOnChild centerChild;
	[SerializeField]
	GameObject	noClickPanel;
	[SerializeField]
	UIButton	btnBuyGold;
	[SerializeField]
	TutorialController dialogController;
	[SerializeField]
	GameObject	keySprite;
	[SerializeField]
	UIProgressBar starProgress;
	[SerializeField]
	TweenPosition[] starTween;
	public Avatar	avatar;
	/// <summary>
	/// Like autostartLevel, firstlaunch and prewStarsCount, this static outlives the scene; -1
	/// means no road animation is waiting to resume.
	/// </summary>
	public static int levelToContinueAnim = -1;
	public static bool autostartLevel = true;
	bool _cannotClick = false;
	static bool firstlaunch = true;

	int numDoor = 0;
	static int	prewStarsCount = 0;
	int	starsToOpenNextDoor = 3;
	static Vector3 pos;

	public Wallbtn[] allwall;
	public Dictionary <int, Levelbtn> allLevel = new Dictionary<int, Levelbtn>();
	Levelbtn btnCashed;
	int starTweenIndex = 0;

	public bool cannotClick {
		get {
			return _cannotClick;
		}
		set {
			_cannotClick = value;
			noClickPanel.SetActive (value);
		}
	}

	void Awake () {
		runtime = this;
	}

	void Start () {
		// Loaded from PlayerPrefsX only while the static is 0, that is, on first entry or when no
		// stars have been shown yet.
		if (prewStarsCount == 0)
			prewStarsCount = PlayerPrefsX.GetInt ("prewStarsCount", 0);
			
		CheckDoor ();
		SoundController.MusicPlay ("menumusic",true);
		GlobalDataKeeper.event_updateLable += UpdateLable;
		var starsCount = 0;
		GlobalDataKeeper.passedLevel = 0;
		// A level with at least one star counts as passed, and its stars add up into
		// GlobalDataKeeper.starsCount.
		foreach (var level  in GlobalDataKeeper.runtime.levelStatus) {
			if (level.Value > 0) {
				starsCount += level.Value;
				GlobalDataKeeper.passedLevel++;
			}
			GlobalDataKeeper.starsCount = starsCount;
		}
		Time.timeScale = 1f;
		UpdateLable ();
		// The first entry centers on the avatar; later entries need curLevel to be a key in
		// allLevel.
		if (firstlaunch) {
			firstlaunch = false;
			CenterWhenOpenLevel (avatar.transform);
		} else
			CenterWhenOpenLevel (allLevel [GlobalDataKeeper.curLevel].transform);
		StartAnimation ();
	}
	bool CheckPopUpWindow () {
		// A boost window opens when the boost unlocks at openedLevel + 1, hasn't been shown yet
		// and the current level has stars; it is marked shown first. Otherwise the next queued
		// window is tried.
		for (int i = 0; i < GlobalDataKeeper.runtime.levelToOpenBoost.Length; i++)
			if (GlobalDataKeeper.runtime.levelToOpenBoost[i] == (GlobalDataKeeper.openedLevel + 1) && !GlobalDataKeeper.runtime.newBostisShow[i]  && GlobalDataKeeper.runtime.levelStatus[GlobalDataKeeper.curLevel] > 0) {
				GlobalDataKeeper.runtime.newBostisShow [i] = true;
				MenuController.runtime.OpenWindow (MenuController.Window.NewBostWin, true);
				(NewBostWin.runtime as NewBostWin).InitWindow ((BuyableItem.Type)i);
				return true;
			}
		return MenuController.runtime.OpenNextWindowQueue ();
	}

	public void CheckDoor () {
		for (int i=0; i<allwall.Length; i++) {
			Wallbtn gate = allwall [i];
			// The first wall whose status is 0 or less becomes the next door. If none qualifies,
			// the target falls back to 523.
			if (gate.GetWallStatus () <= 0) {
				starsToOpenNextDoor = gate.starsNeedToOpen;
				numDoor = i;
				UpdateLable ();
				return;
			}
		}
		starsToOpenNextDoor = 523;
	}
		

	public Wallbtn GetCurrentDoor () {
		return allwall [numDoor];
	}

	void StartAnimation () {
		// A pending star animation runs only when no road animation is waiting, and the -1 reset
		// makes it run just once.
		if (GlobalDataKeeper.levelToPlayStarAnim > 0 && levelToContinueAnim < 0) {
			Levelbtn btn = allLevel [GlobalDataKeeper.levelToPlayStarAnim];
			btn.StartAnimation (Levelbtn.AnimState.Stars);
			btn.event_StarsAnimEnded = StarsAnimEnd;
			if (btn.GetWall () == null)
				GlobalDataKeeper.runtime.OpenNextLevel (btn.GetLevelNumber ());
			if (btn.GetBonusLevel () != null) {
				GlobalDataKeeper.runtime.OpenNextLevel (btn.GetBonusLevel ().GetLevelNumber () - 1);
			}
			cannotClick = true;
			GlobalDataKeeper.levelToPlayStarAnim = -1;
		} else {
			IncreaswStarsCount ();
			// While popups are queued, clicks stay blocked until the queue empties, and a
			// post-comic road animation waits for it.
			if (CheckPopUpWindow ()) {
				cannotClick = true;
				MenuController.runtime.queue_isEmpty = KeyWindowEnd;
				return;
			}
		}

		if (levelToContinueAnim > 0) {
			ContinueRoadAnimAfterComics ();
		}
	}

	void KeyWindowEnd () {
		cannotClick = false;
		if (levelToContinueAnim > 0)
			ContinueRoadAnimAfterComics ();
	}

	/// <summary>
	/// Runs after the star animation: stars fly to the key, then queued popups show, then a "star_"
	/// dialog. Each step defers the rest through a callback, and btnCashed keeps the button for
	/// those callbacks.
	/// </summary>
	void StarsAnimEnd (Levelbtn btn) {
		IncreaswStarsCount ();
		btnCashed = btn;
		btn.event_StarsAnimEnded = null;
		if (CheckPopUpWindow ()) {
			cannotClick = true;
			MenuController.runtime.queue_isEmpty = StarAnimEnd;
			return;
		}
		if(dialogController.CheckDialog (btn.GetLevelNumber(),"star_")) {
			dialogController.dialogEnd = DialogStarEnd;
			return;
		} else
			StarsAnimEndContinueCheck (btn);
	}

	void StarAnimEnd () {
		MenuController.runtime.queue_isEmpty = null;
		if(dialogController.CheckDialog (btnCashed.GetLevelNumber(),"star_")) {
			dialogController.dialogEnd = DialogStarEnd;
			return;
		} else
			StarsAnimEndContinueCheck (btnCashed);
	}

	void StarsAnimEndContinueCheck (Levelbtn btn) {
		// A wall on this level is opened by setting its status to 0 and starting its point
		// animation. Otherwise the road to the next level, and to any bonus level, plays; the
		// bonus level gets no autostart. Level 13 turns autostart off until this scene is
		// destroyed.
		if (btn.GetWall () != null) {
			btn.GetWall ().SetWallStatus (0);
			btn.GetWall ().StartPointAnimation ();
			cannotClick = false;
		} else if (allLevel.ContainsKey (btn.GetLevelNumber ()+1)) {
			StartRoadAnim (btn.GetLevelNumber ()+1);
			if(btn.GetLevelNumber ()==13)
				autostartLevel = false;
			if (btn.GetBonusLevel () != null) {
				StartRoadAnim (btn.GetBonusLevel ().GetLevelNumber ());
				btn.GetBonusLevel().autostart = false;
			}
		}
		else 
			cannotClick = false;
	}

	public void StartRoadAnim (int levelNum) {
		if (allLevel.ContainsKey (levelNum)) {
			allLevel [levelNum].StartAnimation (Levelbtn.AnimState.Road);
			allLevel [levelNum].event_RoadAnimEnded = RoadAnimEnd;
		}
	}

	void ContinueRoadAnimAfterComics () {
		MenuController.runtime.queue_isEmpty = null;
		if (allLevel.ContainsKey (levelToContinueAnim)) {
			// levelToContinueAnim - 1 must also be a key; a wall there is opened instead of
			// playing a road animation.
			if (allLevel [levelToContinueAnim -1].GetWall () != null) {
				allLevel [levelToContinueAnim - 1].GetWall ().SetWallStatus (0);
				allLevel [levelToContinueAnim - 1].GetWall ().StartPointAnimation ();
				levelToContinueAnim = -1;
				return;
			} else 
				StartRoadAnim (levelToContinueAnim);
		} else
			cannotClick = false;
		levelToContinueAnim = -1;
	}

	void RoadAnimEnd (Levelbtn btn) {
		btn.event_RoadAnimEnded = null;
		btn.StartAnimation (Levelbtn.AnimState.DropDoun);
		// Without autostart no drop-end callback is set, so the chain stops after the drop-down.
		if (btn.autostart) {
			btn.event_DropAnimEnded = AnimDropDownEnd;
		}
	}

	void AnimDropDownEnd (Levelbtn btn) {
		btn.event_DropAnimEnded = null;
		// Numbers below 1000 are map levels reached by moving the avatar; larger ones open
		// directly when autostartLevel is on.
		if (btn.GetLevelNumber () < 1000)
			avatar.MoveAvatar (btn);
		else if (autostartLevel) {
			btnLevelClick (btn);
			cannotClick = false;
		}
	}

	public void AvatarMoveFinish (Levelbtn btn) {
		if (dialogController.CheckDialog (btn.GetLevelNumber (),string.Empty)) {
			btnCashed = btn;
			dialogController.dialogEnd = DialogEnd;
			return;
		}
		if (autostartLevel)
			btnLevelClick (btn);
		cannotClick = false;
	}

	void DialogStarEnd () {
		dialogController.dialogEnd = null;
		StarsAnimEndContinueCheck (btnCashed);
	}

	void DialogEnd () {
		dialogController.dialogEnd = null;
		if (autostartLevel)
			btnLevelClick (btnCashed);
		cannotClick = false;
	}

	public void AvatarMoveFinish (Wallbtn btn) {
		btn.WallClick ();
		cannotClick = false;
	}

	void Update () {
		// Five lives shows "Full"; otherwise GetTimerText fills the label every frame.
		if (GlobalDataKeeper.lifeCount == 5)
			lifeTimer.text = "   Full";
		else
        	lifeTimer.text = GlobalDataKeeper.runtime.GetTimerText ();
    }

	void UpdateLable () {
		keyLable.text = prewStarsCount + "/" + starsToOpenNextDoor;
		// Door progress: 7 of 10 stars gives "7/10" and a value of 0.7.
		starProgress.value = (float)prewStarsCount / (float)starsToOpenNextDoor;
		goldLable.text = GlobalDataKeeper.goldCount.ToString ();
		lifeLable.text = GlobalDataKeeper.lifeCount.ToString ();
		if (GlobalDataKeeper.lifeCount == 5) {
			btnBuyGold.enabled = false;
			// SendMessage calls the button's own Start again after its enabled flag changes.
			btnBuyGold.SendMessage ("Start");
		} else {
			btnBuyGold.enabled = true;
			btnBuyGold.SendMessage ("Start");
		}
	}

	void IncreaswStarsCount () {
		// Only newly earned stars fly, at most three of them. Going from 10 to 12 stars animates
		// tweens 0 and 1 from the current level's button to the key sprite, in this object's local
		// space.
		int starsBufer = GlobalDataKeeper.starsCount - prewStarsCount;
		if (starsBufer > 0) {
			Vector3 from = transform.InverseTransformPoint (allLevel[GlobalDataKeeper.curLevel].transform.position);
			Vector3 to =  transform.InverseTransformPoint( keySprite.transform.position);

			for (int i=0; i<3; i++) {
				if (i < starsBufer) {
					starTween [i].from = from;
					starTween [i].to = to;
					starTween [i].gameObject.SetActive (true);
					starTween [i].enabled = true;
					starTween [i].ResetToBeginning ();
				}
			}
		}
        prewStarsCount = GlobalDataKeeper.starsCount;
		keyLable.text = prewStarsCount + "/" + starsToOpenNextDoor;
		starProgress.value = (float)prewStarsCount / (float)starsToOpenNextDoor;
		// Reaching the door target queues the gate window, which CheckPopUpWindow can then open
		// from the queue.
		if (prewStarsCount >= starsToOpenNextDoor)
			MenuController.runtime.AddWindowToQueue (MenuController.Window.OpenGateWindow);

    }

	public void StarFinished () {
		starTween [starTweenIndex].gameObject.SetActive (false);
		starTweenIndex++;
	}
	public void AddLifeClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.NomoreLifeWin, true);
	}

	public void AddGoldClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.BuyGoldWin, true);
	}

	public void btnLevelClick (Levelbtn btn) {
		GlobalDataKeeper.curLevel = btn.GetLevelNumber ();
		// Level 121 opens ComingSoon instead of the start window.
		if (GlobalDataKeeper.curLevel == 121)
			MenuController.runtime.OpenWindow (MenuController.Window.ComingSoon, true);
		else
			MenuController.runtime.OpenWindow (MenuController.Window.StartLevel, true);
	}

	public void CenterWhenOpenLevel (Transform target) {
		// Clamps y between CenterMapShift and CenterMapShiftTop. With -500 and 3000, y = -800
		// gives -500, y = 4000 gives 3000, and y = 100 stays as it is.
		float val = target.localPosition.y >= MapScale.CenterMapShift ? target.localPosition.y : MapScale.CenterMapShift;
		val = target.localPosition.y >= MapScale.CenterMapShiftTop ? MapScale.CenterMapShiftTop : val;
		centerChild.transform.localPosition = new Vector3 (0, val, 0);
		centerChild.CenterOn (centerChild.transform);
	}

	public void btnOptionsClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.OptionsWindow, true);
	}

	public void btnBagClick () {
	}

	public void BtnMainMenuClick () {
		AnimatedPreloader.LoadLevel ("MainMenu");
	}

	public void btnExitClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.QuitConfirm, true);
	}

	public int GetNearestLastChapterLevel (int curLevel) {
		// Scans keys from curLevel up to allLevel.Count - 1, each of which must exist, for the
		// first level with a wall; returns curLevel if none has one.
		for (int i = curLevel; i < allLevel.Count; i++)
			if (allLevel [i].GetWall () != null)
				return i;
		return curLevel;
	}

	void OnDestroy() {
		// Resets statics and callbacks so they don't carry into the next visit, and saves the
		// current star total as the count already shown.
		autostartLevel = true;
		if(MenuController.runtime!=null)
			MenuController.runtime.queue_isEmpty = null;
		if (dialogController.dialogEnd!=null)
			dialogController.dialogEnd = null;
		Levelbtn.animationIsplaing = false;
		SoundController.MusicStop ("menumusic");
		GlobalDataKeeper.event_updateLable -= UpdateLable;
		prewStarsCount = GlobalDataKeeper.starsCount;
		PlayerPrefsX.SetInt ("prewStarsCount", prewStarsCount);
		runtime = null;
	}
}
