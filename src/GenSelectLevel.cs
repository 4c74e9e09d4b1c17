/*
 * Drives a level-selection window in two stages. A chapter button sets the static chapter index
 * and title, and the level and bonus buttons are then labelled for that chapter. A level button
 * stores the chosen number in GenWindow.levelNum, asks GenWindow to load it and destroys the
 * window. Regular levels are numbered 15 per chapter in sequence, and bonus levels are (chapter
 * index + 1) * 10000 plus their position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenSelectLevel : MonoBehaviour {

    [SerializeField]
    private GameObject chapterParent;
    [SerializeField]
    private GameObject levelParent;
    [SerializeField]
    private UIButton[] levelbtns;
    [SerializeField]
    private UIButton[] bonusLevel;
    [SerializeField]
    private UILabel hintChapterLable;

    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private GameObject btnClose;

    //всего уровней и бонуснх пр главе
    private int[,] levelandBonusCount = new int[,] { { 15, 3 }, { 15, 2 }, { 15, 4 }, { 15, 3 }, { 15, 3 }, { 15, 3 }, { 15, 3 }, { 15, 2 }, { 15, 3 }, { 15, 3 }, { 15, 2 }, { 15, 3 }, { 15, 3 } };

    private string hintChapter;
    /// <summary>
    /// Static, so the last chosen chapter outlives this window and is shared by every instance. A
    /// button name that matches no case leaves it unchanged.
    /// </summary>
    private static int numchapter;
    private static Dictionary<string, int> bp;


	// Use this for initialization
	void Start ()
    {
        chapterParent.SetActive(true);
        levelParent.SetActive(false);
        btnBack.SetActive(false);
        btnClose.SetActive(false);

        // Any chapter click sets GenWindow.isStart to true, so windows opened after that can be
        // closed without picking a level.
        if (GenWindow.isStart)
            btnClose.SetActive(true);
	}   

    public void btnChapterClick()
    {
        GenWindow.isStart = true;

        // Each case maps a button name to a row of levelandBonusCount, 0 through 12, one for each
        // of the table's thirteen rows.
        switch (UIButton.current.name)
        {
            case "btnEgipt_1":
                hintChapter = "Египет ч1";
                numchapter = 0;
                break;
            case "btnEgipt_2":
                hintChapter = "Египет ч2";
                numchapter = 1;
                break;
            case "btnBabilon":
                hintChapter = "Вавилон ч3";
                numchapter = 2;
                break;
            case "btngrece_1":
                hintChapter = "Греция ч4";
                numchapter = 3;
                break;
            case "btngrece_2":
                hintChapter = "Греция ч5";
                numchapter = 4;
                break;
            case "btnAtlantis_1":
                hintChapter = "Атлантида ч6";
                numchapter = 5;
                break;
            case "btnAtlantis_2":
                hintChapter = "Атлантида ч7";
                numchapter = 6;
                break;
            case "btnKrit_1":
                hintChapter = "Крит ч8";
                numchapter = 7;
                break;
            case "btnPompey_1":
                hintChapter = "Помпеи ч9";
                numchapter = 8;
                break;
            case "btnRome_1":
                hintChapter = "Рим ч10";
                numchapter = 9;
                break;
            case "btnIndy_1":
                hintChapter = "Индия ч11";
                numchapter = 10;
                break;
            case "btnIndy_2":
                hintChapter = "Индия ч12";
                numchapter = 11;
                break;
            case "btnTibet_1":
                hintChapter = "Тибет ч13";
                numchapter = 12;
                break;
        }

        InitLevelButton();
    }

    /// <summary>
    /// для конкретной главы инициализировать кнопки уровней
    /// </summary>
    private void InitLevelButton()
    {
        chapterParent.SetActive(false);
        levelParent.SetActive(true);
        btnBack.SetActive(true);
        hintChapterLable.text = hintChapter;

        for (int i = 0; i < levelbtns.Length; i++)
        {
            // Column 0 of the row is the regular level count, which is 15 in every row, and column
            // 1 is the bonus count, from 2 to 4. Example: numchapter 1 with i 0 labels the button
            // Level 16.
            if (i < levelandBonusCount[numchapter, 0])
            {
                levelbtns[i].transform.GetComponentInChildren<UILabel>().text = "Level " + (numchapter * 15 + i + 1).ToString();

            }
            else
            {
                levelbtns[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < bonusLevel.Length; i++)
        {
            // Bonus buttons are switched on as well as off because chapters differ in bonus count.
            // With numchapter 1 and i 0 the label reads Bonus 20001.
            if (i < levelandBonusCount[numchapter, 1])
            {
                bonusLevel[i].gameObject.SetActive(true);
        		bonusLevel[i].transform.GetComponentInChildren<UILabel>().text = "Bonus " + ( (numchapter + 1) * 10000 + i + 1).ToString();

            }
            else
            {
                bonusLevel[i].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// назад к списку глав
    /// </summary>
    public void btnBackClick()
    {
        // Only the visibility switches back; numchapter keeps the last chapter until another
        // chapter button is clicked.
        chapterParent.SetActive(true); ;
        levelParent.SetActive(false) ;
        btnBack.SetActive(false) ;
    }

    public void btnLevelClick()
    {
        string nameBtn = UIButton.current.gameObject.name ;

        if (nameBtn.Contains("btnLevel_"))
        {
            // The number after btnLevel_ is added to the chapter offset, so btnLevel_3 in chapter
            // index 1 gives 15 + 3 = 18. int.Parse throws if that suffix is not an integer.
            GenWindow.levelNum = numchapter * 15 + int.Parse(nameBtn.Replace("btnLevel_", string.Empty));
        }
        else if (nameBtn.Contains("btnBonus_"))
        {
            // btnBonus_2 in chapter index 2 gives 3 * 10000 + 2 = 30002. A name that matches
            // neither prefix leaves levelNum as it was, but the load calls below still run.
            GenWindow.levelNum = (numchapter + 1) * 10000 + int.Parse(nameBtn.Replace("btnBonus_", string.Empty));
        }

        GenWindow.runtime.btnCursorClick();
        GenWindow.runtime.touchcontroller.DeleteChip();
        GenWindow.runtime.LoadLevel();
        GenWindow.runtime.ResetTimeAutoSave();

        // The window destroys itself after the load calls, so a new selection needs a fresh
        // instance.
        Destroy(this.gameObject);
    }

    public void btnCloseClick()
    {
        Destroy(this.gameObject);
    }

}
