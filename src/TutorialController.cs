/*
 * Shows dialog phrases on a timer, either as a level dialog started by CheckDialog or, in the
 * Comics scene, as a comic started from Start. Each phrase is looked up in TextKeeper by a built
 * key, localized, and shown beside the left or right character; Update moves on to the next phrase
 * every delayPerFraze seconds. A missing next phrase ends the sequence through btnScipClick, which
 * loads the next scene for comics, or otherwise calls dialogEnd and hides the window.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

    public delegate void Delegate_DialogWindow();
    public Delegate_DialogWindow dialogEnd;

    [SerializeField]
    TweenPosition tPosBot;
    [SerializeField]
    TweenPosition tPosTop;
    [SerializeField]
    UISprite pictureComiks;
    [SerializeField]
    UILabel textLable;
    [SerializeField]
    UISprite frazeFrame;
    [SerializeField]
    GameObject btnScip;

    EventDelegate finishCalback = new EventDelegate();
    
    Transform levelTocenter;
    Vector3 startCenterPos;
    
    [SerializeField]
    CharacterDialogSwitch leftCharacter;
    [SerializeField]
    CharacterDialogSwitch rigthCharacter;

    float delayPerFraze = 10f;

    string baseText = null;
    string localazeText = null;
    string key = null;
    int numlevel;

    int numfraze;
    string keyToCheckItem;
    
    float timerForLetter;
    float timerForFraze;
    bool tutorialEnd;
    bool centerOnLevel;
    string animKey;

    char[] charSeparators = { '_' };
    string prefix = string.Empty;
    string[] result;

    /// <summary>
    /// Selects which comic the Comics scene plays. Comic 1 leads on to the Game scene and the
    /// others lead to LevelSelect.
    /// </summary>
    public static int comicsNum = 1;
    void Start() {
        if (Application.loadedLevelName == "Comics") {
            StartComics();
        }
    }

    public bool CheckDialog(int levelNum, string _prefix) {

        prefix = _prefix;
        numlevel = levelNum;
        numfraze = 0;
                
        // The key is the level, an underscore, the prefix and the phrase number, so level 3 with
        // prefix a gives 3_a0. A lookup that returns the key unchanged is treated as having no
        // entry, so the window hides and false is returned.
        key = numlevel + "_" + prefix + numfraze;
        string textKey = TextKeeper.Get(key);
        localazeText = Localization.Get(textKey);
        
        if (key == textKey) {
            gameObject.SetActive(false);
            return false;
        }
            
        // The phrase timer runs on scaled Time.deltaTime, so a paused game is set back to normal
        // speed.
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
        }

        leftCharacter.SwitchPicture("none");
        rigthCharacter.SwitchPicture("none");

        gameObject.SetActive(true);

        numfraze = 0;
        tutorialEnd = false;
        timerForFraze = 0;
        delayPerFraze = 10;
        textLable.text = localazeText;
        SwitchFrameSide(TextKeeper.Get(key + "_side"));
        return true;
    }

    void StartComics() {

        numlevel = comicsNum;
        numfraze = 0;

        // Comic keys are built as comics_2_0 for comic 2, phrase 0, and each phrase also names a
        // picture under its key plus _picture.
        key = "comics_" + numlevel + "_" + numfraze;
        string textKey = TextKeeper.Get(key);
        localazeText = Localization.Get(textKey);
                
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
        }

        numfraze = 0;
        tutorialEnd = false;
        timerForFraze = 0;
        delayPerFraze = 10;
        textLable.text = localazeText;
        SwitchFrameSide(TextKeeper.Get(key + "_side"));
        SwitchPicture(TextKeeper.Get(key + "_picture"));
    }

    void Update() {
        if (!tutorialEnd && !centerOnLevel)
        {
            timerForFraze += Time.deltaTime;
            // The timer must be strictly greater than the delay, so when btnNextClick sets it
            // equal to the delay, the phrase advances on the next frame.
            if (timerForFraze > delayPerFraze)
            {
                numfraze++;
                timerForFraze = 0;

                if (Application.loadedLevelName == "Comics") {
                    key = "comics_" + comicsNum + "_" + numfraze;
                }
                else {
                    key = numlevel + "_" + prefix + numfraze;
                }

                string textKey = TextKeeper.Get(key);
                localazeText = Localization.Get(textKey);

                // The first phrase with no entry ends the sequence and closes the window at once.
                if (key == textKey)
                {
                    tutorialEnd = true;
                    btnScipClick();
                }
                else
                {
                    textLable.text = localazeText;
                    SwitchFrameSide(TextKeeper.Get(key + "_side"));

                    if (Application.loadedLevelName == "Comics") {
                        SwitchPicture(TextKeeper.Get(key + "_picture"));
                    }
                }
            }       
        }
    }
        
    void SwitchFrameSide(string side) {
        // The first part must be L or R and the second part is the character picture. The phrase
        // frame moves to that side and is mirrored for L, and any other first part leaves the
        // frame and characters unchanged.
        string[] list = side.Split(',');
        if (list[0] == "L") {
            leftCharacter.SwitchPicture(list[1]);
            frazeFrame.transform.localPosition = new Vector3(-196, -155, 0);
            frazeFrame.transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (list[0] == "R")
        {
            rigthCharacter.SwitchPicture(list[1]);
            frazeFrame.transform.localPosition = new Vector3(196, -155, 0);
            frazeFrame.transform.localScale = Vector3.one;
        }
    }

    void SwitchPicture(string nameSprite) {
        pictureComiks.spriteName = nameSprite;
        pictureComiks.MakePixelPerfect(); 
    }

    public void btnNextClick() {
        // Before the end it skips the wait; after the end it closes the window.
        if (!tutorialEnd) {
            timerForFraze = delayPerFraze;
        } else {
            btnScipClick();
        }
    }
    
    public void btnScipClick() {
        AnimationCloseEnd();
    }
    
    public void AnimationCloseEnd() {
        tPosBot.RemoveOnFinished(finishCalback);

        // In the Comics scene the scene change takes the place of dialogEnd and hiding the window.
        if (Application.loadedLevelName == "Comics") {
            if (comicsNum == 1) {
                AnimatedPreloader.LoadLevel("Game");
            }
            else {
                AnimatedPreloader.LoadLevel("LevelSelect");
            }
            return;
        }
               
        if (dialogEnd != null) {
            dialogEnd();
        } 
        gameObject.SetActive(false);
    }
}
