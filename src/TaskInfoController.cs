/*
 * Shows a level's goals: the score needed for the first star, plus rows for cap, fruit, enemy and
 * chip-collect missions. Each row is shown or hidden from the loaded LevelSettings and laid out by
 * the grid. Load picks the level from whichever controller exists, and it keeps the settings in
 * static fields so they are only reloaded when the level changes. With looseWin set, goal marks
 * are switched to "no".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class TaskInfoController : MonoBehaviour {

	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UILabel scoreText;
	[SerializeField]
	private GameObject urnGo;
	[SerializeField]
	private GameObject fruitGo;
	[SerializeField]
	private GameObject enemyGo;
	[SerializeField]
	private GameObject collectGo;
	[SerializeField]
	private UILabel countCollet;
	[SerializeField]
	private UISprite collectPicture;
	[SerializeField]
	private UISprite enemySprite;

	[SerializeField]
	private UISprite scoreOkSprite;
	[SerializeField]
	private UISprite capOkSprite;
	[SerializeField]
	private UISprite fruitOkSprite;
	[SerializeField]
	private UISprite enemyOkSprite;
	[SerializeField]
	private UISprite collectOkSprite;

	/// <summary>
	/// Maps enemy and chip names from level settings to icon sprite names. A name missing here
	/// makes the indexer in Start throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, string> SpriteByName = new Dictionary<string, string>()
	{
		{"scorpion", "ico_scorpio_1"},
		{"spider", "ico_spider_1"},
		{"croc", "ico_croc_1"},
		
		{"simple1_Gem", "ico_simple_1"},
		{"green_Gem", "ico_green_1"},
		{"ten_Gem", "ico_ten_1"},
		{"triple_Gem", "ico_triple_1"},
		{"cannon_Gem", "ico_core_1"},
		
		{"shark", "ico_shark_1"},
		{"simple2_Gem", "ico_simple_2_1"},
	};

	public bool looseWin;

	/// <summary>
	/// Static so the loaded settings survive window re-creation; Load only replaces them when the
	/// level number changes, and in the editor, where the level may have been edited, each time.
	/// </summary>
	private static LevelSettings levelsettings;
	private static int lastLoadLevel;
	private bool severalTask;
	[SerializeField]
	private float posY;

	void Start () 
	{
		Load();
		if (levelsettings != null)
		{
			// Invariant "#,#" formatting groups thousands with commas, e.g. 12500 becomes "12,500"
			// regardless of device locale.
			scoreText.text = Localization.Get("GetScorePref") + ' ' + String.Format(CultureInfo.InvariantCulture, "{0:#,#}", levelsettings.starScore[0]) + ' ' + Localization.Get("GetScorePost");
			// Marked failed only when the player's score is below the first-star threshold.
			if (looseWin && levelsettings.starScore[0] > GameUI.runtime.Score)
			{
				scoreOkSprite.spriteName = "no";
			}

			if (levelsettings.isCapMission)
			{
				severalTask = true;
				urnGo.SetActive(true);

				// Mission marks are set to "no" whenever the played level has that mission,
				// without checking its progress.
				if (looseWin && GameController.runtime.levelSetting.isCapMission)
				{
					capOkSprite.spriteName = "no";
				}
			}
			else
			{
				urnGo.SetActive(false);
			}

			if (levelsettings.isFruitMission)
			{
				severalTask = true;
				fruitGo.SetActive(true);
				
				if (looseWin && GameController.runtime.levelSetting.isFruitMission)
				{
					fruitOkSprite.spriteName = "no";
				}
			}
			else
			{
				fruitGo.SetActive(false);
			}

			if (levelsettings.isEnemyMission)
			{
				severalTask = true;
				// The enemy row is shown through the sprite's parent but hidden through enemyGo,
				// so both must refer to the same row.
				enemySprite.transform.parent.gameObject.SetActive(true);
				enemySprite.spriteName = SpriteByName[levelsettings.enemyName];
				enemySprite.MakePixelPerfect();

				if (looseWin && GameController.runtime.levelSetting.isEnemyMission)
				{
					enemyOkSprite.spriteName = "no";
				}
			}
			else
			{
				enemyGo.SetActive(false);
			}

			if (levelsettings.isChipCollectMission)
			{
				severalTask = true;
				collectGo.SetActive(true);
				// Only the first chip-collect entry is displayed.
				countCollet.text = levelsettings.allChipToCollect[0].count.ToString();
				collectPicture.spriteName = SpriteByName[levelsettings.allChipToCollect[0].nameChipToCollect];
				collectPicture.MakePixelPerfect();

				if (looseWin && GameController.runtime.levelSetting.isChipCollectMission)
				{
					collectOkSprite.spriteName = "no";
				}
			}
			else
			{
				collectGo.SetActive(false);
			}
			grid.Reposition();
			// With only the score goal, the score label is moved to the serialized posY instead of
			// keeping its grid position.
			if(!severalTask)
			{
				scoreText.transform.localPosition = new Vector3(scoreText.transform.localPosition.x, posY, 0);
			}
		}
	}

	//Пытаемся найти объект у какой то миссии - при этом мы должны понять у какой именно мы загружаем инфу
	private void Load ()
	{
		// Sources are tried in order. The first applies when GlobalDataKeeper exists and its
		// current level differs from the cached one. If no branch matches, e.g. curLevel 5 with 5
		// cached and no GenWindow, the previous static settings are reused unchanged.
		if (GlobalDataKeeper.runtime != null && lastLoadLevel != GlobalDataKeeper.curLevel)
		{
			lastLoadLevel = GlobalDataKeeper.curLevel;
			//Открыть окно после миссии
			levelsettings = GlobalDataKeeper.GetLevelByName("level_" + lastLoadLevel);
		}
		else if (GenWindow.runtime != null)
		{
			// This branch reloads from SaveAndLoad every time, even for the same level number.
			lastLoadLevel = GenWindow.levelNum;
			//Открыть окно перед миссией
			levelsettings = SaveAndLoad.LoadLevel(lastLoadLevel);
		}
		else if (GameController.runtime != null && lastLoadLevel != GameController.runtime.levelForPlay)
		{
			lastLoadLevel = GameController.runtime.levelForPlay;
			//Открыть окно после неудачного прохождения миссии
			levelsettings = GlobalDataKeeper.GetLevelByName("level_" + lastLoadLevel);
		}
	}
}
