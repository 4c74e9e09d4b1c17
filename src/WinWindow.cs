/*
 * Win screen that settles a finished level as soon as it wakes: it resets the time scale, grants a
 * life, queues a first-completion reward, grades the score into one to three stars, saves the
 * status and high score, logs completion events and fills the labels. PlayStar then reveals star
 * animations one per call, up to the earned count. On close it picks the next scene: a comic when
 * the level had no stars before this win and its intro entry parses as a number, otherwise level
 * select.
 */
using UnityEngine;
using System.Globalization;

public class WinWindow : BaseWindow
{
    [SerializeField]
    private UILabel score;
    [SerializeField]
    private UILabel levelNum;
    [SerializeField]
    private Animator[] anim;

    private int starsCountStart = 0;
    private int starscount;

    protected override void Awake()
    {
        base.Awake();
        Time.timeScale = 1;
        SoundController.SoundPlay("win", false);
        GlobalDataKeeper.lifeCount++;
        // Stars held before this win, read before SetLevelStatusAndOpenNext overwrites them; Close
        // uses this value to detect a first completion.
        starsCountStart = GlobalDataKeeper.runtime.levelStatus[GlobalDataKeeper.curLevel];

        LevelSettings levelSettings = GlobalDataKeeper.GetLevelByName("level_" + GlobalDataKeeper.curLevel);
        if (levelSettings != null && levelSettings.allRewards.Count > 0)
        {
            // Status 0 means no stars yet; only the first listed reward is queued.
            if (GlobalDataKeeper.runtime.levelStatus[GlobalDataKeeper.curLevel] == 0)
            {
                RewardWindow.count = levelSettings.allRewards[0].value;
                RewardWindow.reward = levelSettings.allRewards[0].type;
                MenuController.runtime.AddWindowToQueue(MenuController.Window.RewardWindow);
            }
        }

        
        // starScore[0] is never consulted: with thresholds 100, 200 and 300, a score of 250 gives
        // 2 stars and anything under 200 gives 1.
        if (GameUI.runtime.Score >= GameController.runtime.levelSetting.starScore[2])
        {
            GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(3);
            starscount = 3;
        }
        else if (GameUI.runtime.Score >= GameController.runtime.levelSetting.starScore[1])
        {
            GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(2);
            starscount = 2;
        }
        else
        {
            GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(1);
            starscount = 1;
        }

        if (GlobalDataKeeper.curLevel > 10000)
        {
            // Splits the number by 10000, so 20003 becomes B_2_3.
            string LevelName = "B_" + Mathf.FloorToInt(GlobalDataKeeper.curLevel * 0.0001f) + "_" + (GlobalDataKeeper.curLevel - 10000 * Mathf.FloorToInt(GlobalDataKeeper.curLevel * 0.0001f));
            Kontagent.LogEvent(Kontagent.Subtype.st_level_complete, LevelName, Kontagent.DataType.level);

            if (starscount == 1)
            {
                Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_1_star, LevelName, Kontagent.DataType.level);
            }
            else if (starscount == 2)
            {
                Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_2_star, LevelName, Kontagent.DataType.level);
            }
            else if (starscount == 3)
            {
                Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_3_star, LevelName, Kontagent.DataType.level);
            }
        }
        else
        {
            Kontagent.LogEvent(Kontagent.Subtype.st_level_complete, GlobalDataKeeper.curLevel.ToString(), Kontagent.DataType.level);
        }

        // Star events are logged under the plain number for every level, so numbers above 10000
        // get them under both names.
        if (starscount == 1)
        {
            Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_1_star, GlobalDataKeeper.curLevel.ToString(), Kontagent.DataType.level);
        }
        else if (starscount == 2)
        {
            Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_2_star, GlobalDataKeeper.curLevel.ToString(), Kontagent.DataType.level);
        }
        else if (starscount == 3)
        {
            Kontagent.LogEvent(Kontagent.Subtype.st_level_complete_3_star, GlobalDataKeeper.curLevel.ToString(), Kontagent.DataType.level);
        }

        // Uses invariant grouping, so 12345 shows as 12,345, while a score of 0 formats as an
        // empty string.
        score.text = string.Format(CultureInfo.InvariantCulture,"{0:#,#}", GameUI.runtime.Score);
        GlobalDataKeeper.runtime.SetHightScore(GameUI.runtime.Score);

        if (GlobalDataKeeper.curLevel > 10000)
        {
            // Drops the first four digits, so 20003 gives 3, shown as III; only 1 to 5 become
            // numerals, and anything else stays as digits.
            var lvlNumBoss = GlobalDataKeeper.curLevel.ToString().Remove(0, 4);
            if (lvlNumBoss == "1")
            {
                lvlNumBoss = "I";
            }
            if (lvlNumBoss == "2")
            {
                lvlNumBoss = "II";
            }
            if (lvlNumBoss == "3")
            {
                lvlNumBoss = "III";
            }
            if (lvlNumBoss == "4")
            {
                lvlNumBoss = "IV";
            }
            if (lvlNumBoss == "5")
            {
                lvlNumBoss = "V";
            }
            levelNum.text = Localization.Get("Level") + " " + lvlNumBoss;
        }
        else
        {
            levelNum.text = Localization.Get("Level") + " " + GlobalDataKeeper.curLevel.ToString();
        }
    }

    public void CloseWindow()
    {
        LevelSelect.autostartLevel = false;
        CloseClick();
    }

    public void NextLevel()
    {
        LevelSelect.autostartLevel = true;
        CloseClick();
    }

    public void PlayStar()
    {
        // Enables the first star animator that is still off, if its index is below starscount;
        // with 2 stars, the third call does nothing.
        if (anim[0].enabled == false && starscount >= 1)
        {
            SoundController.SoundPlay("star2", false);
            anim[0].enabled = true;
        }
        else if (anim[1].enabled == false && starscount >= 2)
        {
            SoundController.SoundPlay("star2", false);
            anim[1].enabled = true;
        }
        else if (anim[2].enabled == false && starscount >= 3)
        {
            SoundController.SoundPlay("star2", false);
            anim[2].enabled = true;
        }
    }

    protected override void Close()
    {
        SoundController.SoundStop("dance");
        SoundController.SoundStop("win");

        Time.timeScale = 1;
        var introKey = GlobalDataKeeper.curLevel.ToString() + "_intro";
        var txt = TextKeeper.Get(GlobalDataKeeper.curLevel.ToString() + "_intro");

        // A lookup result that differs from the key counts as an intro entry, and it is only used
        // when the level had no stars before.
        if (introKey != txt && starsCountStart == 0)
        {
            // TryParse writes 0 to comicsNum when it fails, and level select loads instead.
            if (int.TryParse(txt, out ComicsWindow.comicsNum))
            {
                AnimatedPreloader.LoadLevel("Comics");
            }
            else
            {
                AnimatedPreloader.LoadLevel("LevelSelect");
            }
        }
        else
        {
            AnimatedPreloader.LoadLevel("LevelSelect");
        }
    }

}
