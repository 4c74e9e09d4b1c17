/*
 * An in-game HUD reached through the static runtime instance. It shows score, stars, gold, level
 * number, bullet count, collect goals, urns and enemy health, and it opens menus through
 * MenuController. Every score change goes through the Score setter, which notifies ScoreIsChanged,
 * moves the slider, lights stars and reformats the label. Floating score labels and bonus icons
 * are pooled in two queues that the ReturnToQueue methods refill. Targets come from
 * GameController.runtime.levelSetting, which must exist by Start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class GameUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake only in play mode and cleared in OnDestroy, so callers can find it null.
	/// </summary>
	public static GameUI runtime;

	[SerializeField]
	UILabel		bulletLable;
	[SerializeField]
	TweenAlpha	bulletTweenAlpha;
	[SerializeField]
	TweenAlpha	lastBallText;
	[SerializeField]
	UILabel		scoreLable;
	[SerializeField]
	UILabel		goldCount;
	[SerializeField]
	UILabel		scoreTask;
	[SerializeField]
	UILabel		levelNumber;
	[SerializeField]
	EnemyHealthBar enemyProgressBar;
	[SerializeField]
	private UILabel urnContLable;
	[SerializeField]
	UISlider scoreSlider;

	[SerializeField]
	Transform line1star;
	[SerializeField]
	Transform line2star;
	[SerializeField]
	GameObject[] starsGold;
	[SerializeField]
	Transform circleForIceBomb;

	[SerializeField]
	UIGrid gridTask;
	[SerializeField]
	UILabel[] texts;

	[SerializeField]
	UILabel scoreMultiplierText;
	public delegate void EventHandler (int prewValue, int curValue);
	public EventHandler ScoreIsChanged;
	/// <summary>
	/// Sized to texts in Awake, so one CollectItemType cast indexes both arrays alike.
	/// </summary>
	int[] totalCounts;

	Queue<ScoreLable> lableQueue = new Queue<ScoreLable>();
	Queue<SpawnIcon> IconQueue = new Queue<SpawnIcon>();

	public float scoreMultiplier {
		get {
			return _scoreMultiplier;
		}
		set {
			_scoreMultiplier = value;
			scoreMultiplierText.text = "x" + value;
		}
	}

	float _scoreMultiplier = 1;

	int _score;
	public int Score {
		get {
			return _score;
		}
		set {
			// Handlers run before _score changes, so they receive the old and the new value, e.g.
			// (1200, 1500).
			if (ScoreIsChanged != null)
				ScoreIsChanged (_score, value);

			_score = value;
			// The slider shows progress toward the third star. With starScore {1000, 2000, 4000}
			// and 3000 points it reads 0.75. The zero check avoids dividing by zero.
			if (GameController.runtime.levelSetting.starScore[2] != 0)
				scoreSlider.value = (float)value / (float)GameController.runtime.levelSetting.starScore [2];
			// A lit star is skipped, so each star's sound plays only on its first crossing. 3000
			// against the thresholds above lights stars 0 and 1.
			if (value >= GameController.runtime.levelSetting.starScore [0] && !starsGold [0].activeSelf) {
				SoundController.SoundPlay ("star");
				starsGold [0].SetActive (true);
			}
			if (value >= GameController.runtime.levelSetting.starScore [1] && !starsGold [1].activeSelf) { 
				SoundController.SoundPlay ("star");
				starsGold [1].SetActive (true);
			}
			if (value >= GameController.runtime.levelSetting.starScore [2] && !starsGold [2].activeSelf) {
				SoundController.SoundPlay ("star");
				starsGold [2].SetActive (true);
			}
			// Invariant grouping turns 1234567 into "1,234,567". With "#,#", a score of 0 gives an
			// empty label.
			scoreLable.text = string.Format (System.Globalization.CultureInfo.InvariantCulture,"{0:#,#}", value);
		}
	}
	[SerializeField]
	Transform ScoreLableForObstacles;
	[SerializeField]
	Transform SpawnIconTransform;

	void Awake () {
		// Outside play mode the component disables itself before runtime is set, and Unity does
		// not call Start on a disabled component.
		if (!GenWindow.isPlayMode) {
			this.enabled = false;
			return;
		}
		runtime = this;
		totalCounts = new int[texts.Length];
		enemyProgressBar.gameObject.SetActive (false);
	}

	void Start () {
		// Runs the setter once to reset the slider and label; any star it lights is switched off
		// again by the loop below.
		Score = 0;
		scoreMultiplierText.text = string.Empty;
		if (GameController.runtime.levelSetting.starScore[2] != 0) {
			// Places the first- and second-star markers along a 200-unit bar: 1000 of 4000 gives x
			// = 50, and 2000 gives x = 100.
			line1star.localPosition = new Vector3 (200 * ((float)GameController.runtime.levelSetting.starScore [0] / (float)GameController.runtime.levelSetting.starScore [2]), 5, 0);
			line2star.localPosition = new Vector3 (200 * ((float)GameController.runtime.levelSetting.starScore [1] / (float)GameController.runtime.levelSetting.starScore [2]), 5, 0);
		}
		GlobalDataKeeper.event_updateLable += UpdateLable;
		goldCount.text = GlobalDataKeeper.goldCount.ToString ();

		// Numbers above 10000 drop their first four digits, and suffixes 1 to 5 become Roman
		// numerals: 10003 shows "III", while 10007 shows "7".
		if (GlobalDataKeeper.curLevel > 10000) {
			string level = GlobalDataKeeper.curLevel.ToString ().Remove (0, 4);
			if (level == "1")
				level = "I";
			if (level == "2")
				level = "II";
			if (level == "3")
				level = "III";
			if (level == "4")
				level = "IV";
			if (level == "5")
				level = "V";
			levelNumber.text = Localization.Get ("LevelNum") + " " + level;
		} else 
			levelNumber.text = Localization.Get ("LevelNum") + " " + GlobalDataKeeper.curLevel;

		for (int i=0; i<starsGold.Length; i++) {
			starsGold[i].SetActive(false);
		}
		scoreTask.text = string.Format (CultureInfo.InvariantCulture,"{0:#,#}", GameController.runtime.levelSetting.starScore[0]);
		// capScores needs at least as many entries as urnLable.
		for (int i=0; i<urnLable.Length; i++) {
			urnLable[i].text = GameController.runtime.levelSetting.capScores[i].ToString();
		}

		OpenTaskWindow ();
	}

	void UpdateLable () {
		goldCount.text = GlobalDataKeeper.goldCount.ToString ();
	}

	public void SetBulletCount (int val) {
		if (!Launcher.runtime.animationEndBulletPlay) {
			// Blinking starts below four bullets and stops, reset, above three. A count of 0 while
			// blinking stops it and restores full alpha, e.g. going from 3 to 0.
			if (val<4 && !bulletTweenAlpha.enabled)
				bulletTweenAlpha.enabled = true;
			else if (val>3 && bulletTweenAlpha.enabled) {
				bulletTweenAlpha.ResetToBeginning ();
				bulletTweenAlpha.enabled = false;
			}else if (val == 0 ) {
				bulletTweenAlpha.enabled = false;
				bulletLable.alpha = 1f;
			}
			// The last-ball text appears at exactly 1, hides above 1 and is left as it is at 0.
			if (val == 1)
				lastBallText.gameObject.SetActive (true);
			else if (val > 1)
				lastBallText.gameObject.SetActive (false);
		} else if (bulletTweenAlpha.enabled) {
			bulletTweenAlpha.enabled = false;
			bulletLable.alpha = 1f;
		}
		bulletLable.text = val.ToString();
	}

	public void OpenTaskWindow () {
		MenuController.runtime.OpenWindow (MenuController.Window.TaskWindow, true);
	}

	public void PauseClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.PauseWin, true);
	}

	public void OptionsClick () {
		MenuController.runtime.OpenWindow (MenuController.Window.OptionsWindow, true);
	}

	/// <summary>
	/// Returns true only when a boost was applied: aim if it is not yet used, anti-boost, or a fire
	/// bullet if the current one isn't. The ice bomb blocks shooting and spawns its circle, yet it
	/// returns false like every other case.
	/// </summary>
	public bool UseBost (GlobalDataKeeper.BoostType type) {
		if (type == GlobalDataKeeper.BoostType.Aim_bost && !Launcher.runtime.aimUsed) {
			Launcher.runtime.UseAim ();
			return true;
		} else if (type == GlobalDataKeeper.BoostType.Anti_boost_bost) {
			GameController.runtime.UseAntiBost ();
			return true;
		} else if (type == GlobalDataKeeper.BoostType.Fire_bullet_bost && !Launcher.runtime.CurBulletIsFireBullet) {
			Launcher.runtime.UseFireBullet (true);
			return true;
		} else if (type == GlobalDataKeeper.BoostType.Ice_bomb_bost) {
			Launcher.runtime.canShot = false;
			Instantiate (circleForIceBomb);
		}
		return false;
	}

	void OnApplicationPause (bool pause) {
		if(pause) {
			Launcher.runtime.enabled = false;
		}
		else {
			// Re-enabling waits for the end of the resume frame, so the launcher stays off for
			// that frame.
			StartCoroutine (WaitAndEnableLauncher ());
		}
	}

	IEnumerator WaitAndEnableLauncher () {
		yield return  new WaitForEndOfFrame ();
		Launcher.runtime.enabled = true;
	}

	public void BuyGoldClick () {
		BuyGoldWin.ReturnTimeScale = true;
		MenuController.runtime.OpenWindow (MenuController.Window.BuyGoldWin, true);
	}
	public void InitCollectBlock (int scoreTowin) {
		gridTask.gameObject.SetActive (false);
		scoreTask.transform.parent.gameObject.SetActive (true);
		scoreTask.text = string.Format (CultureInfo.InvariantCulture,"{0:#,#}", scoreTowin);
	}
	public void InitCollectBlock (GameController.CollectItemType chip, int totalCount) {

		scoreTask.transform.parent.gameObject.SetActive (false);
		// A total of 0 hides that item's entry, and repositionNow makes the grid close the gap.
		if (totalCount == 0) {
			texts [(int)chip].transform.parent.gameObject.SetActive (false);
		} else {
			texts [(int)chip].text = "0/" + totalCount;
			totalCounts [(int)chip] = totalCount;
		}
		gridTask.repositionNow = true;
	}
	public void UpdateCollectLable (GameController.CollectItemType chip, int curCount) {
		// Counts above the stored total are ignored, so the label stops at, e.g., "5/5". Without
		// an earlier InitCollectBlock the total is 0.
		if (curCount <= totalCounts [(int)chip])
			texts [(int)chip].text = curCount + "/" + totalCounts [(int)chip];
	}

	public void SetEnemyHealth (float val) {
		if (!enemyProgressBar.gameObject.activeSelf)
			enemyProgressBar.gameObject.SetActive (true);
		// A value equal to the level's full enemy health is treated as the start: the bar follows
		// the enemy's fallowPoint and is initialised. Any other value just updates it.
		if (val == GameController.runtime.levelSetting.enemyHealth) {
			enemyProgressBar.GetComponent<FallowObject> ().target = GameController.runtime.enemy.GetComponent<Enemy>().fallowPoint;
			enemyProgressBar.SetStartValue ((int)val);
		} else 
			enemyProgressBar.SetHealth ((int)val);

		// Health at or below 0 hides the bar. Every call also hides the urn panel and shows the
		// score-task panel.
		if (val <= 0)
			enemyProgressBar.gameObject.SetActive (false);	
		
		urnLable[0].transform.parent.gameObject.SetActive(false);
		scoreTask.transform.parent.gameObject.SetActive(true);
	}

	public void SetUrn()
	{
		if (!urnContLable.parent.gameObject.activeSelf)
			urnContLable.parent.gameObject.SetActive (true);
		// The urn counter uses a fixed denominator of 5, here and in SetUrn(int).
		urnContLable.text = "0/5";

		scoreTask.transform.parent.gameObject.SetActive(false);
	}

	public void SetUrn (int urncount)
	{
		urnContLable.text = urncount + "/5";
	}

	public void IncreaseScoreWithLable (float val, Transform target) {
		IncreaseScoreWithLable (val, target, true);
	}

	/// <summary>
	/// Reuses a queued label when there is one; otherwise it instantiates one under this object at
	/// unit scale. A null target adds score without any label.
	/// </summary>
	public void IncreaseScoreWithLable (float val, Transform target, bool isnormalcolor) {
		if (target!=null) { 
			if (lableQueue.Count > 0)
				lableQueue.Dequeue ().ShowScore (val, target.position, isnormalcolor);
			else {
				ScoreLable scoreGo = (Instantiate (ScoreLableForObstacles) as Transform).GetComponent<ScoreLable> ();
				scoreGo.transform.parent = base.transform;
				scoreGo.transform.localScale = Vector3.one;
				scoreGo.ShowScore (val, target.position, isnormalcolor);
			}
			// The value is truncated toward zero, so 12.9 adds 12.
			Score += (int)val;
		} else {
			Score += (int)val;
		}
	}

	public void ShowBonusIcon (SpawnIcon.IconType _type, Vector3 target, Vector3 to) {
		if (IconQueue.Count > 0) {
			// Vector3.zero means "no destination", so an icon cannot be sent to the exact origin.
			if(to==Vector3.zero)
				IconQueue.Dequeue ().ShowIcon (_type, target);
			else
				IconQueue.Dequeue ().ShowIcon (_type, target, to);
		} else {
			SpawnIcon iconGo = (Instantiate (SpawnIconTransform) as Transform).GetComponent<SpawnIcon> ();
			iconGo.transform.parent = base.transform;
			iconGo.transform.localScale = Vector3.one;
			if(to==Vector3.zero)
				iconGo.ShowIcon (_type, target);
			else
				iconGo.ShowIcon (_type, target, to);
		}
	}

	public void ShowBonusIcon(SpawnIcon.IconType _type, Transform target, Vector3 to) {
		ShowBonusIcon (_type, target.position, to);
	}

	public void ShowBonusIcon (SpawnIcon.IconType _type, Transform target) {
		ShowBonusIcon (_type, target, Vector3.zero);
	}

	public void ReturnToQueueIcon (SpawnIcon iconGo) {
		IconQueue.Enqueue (iconGo);
	}

	public void ReturnToQueueLable (ScoreLable scoreGo) {
		lableQueue.Enqueue (scoreGo);
	}

	[SerializeField]
	UILabel[] urnLable;

	void OnDestroy() {
		GlobalDataKeeper.event_updateLable -= UpdateLable;
		runtime = null;
	}
}
