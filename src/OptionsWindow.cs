/*
 * Runs the options window. It shows either menu or in-game buttons depending on the scene, and
 * binds the sound and music sliders to the SoundController volumes. It also toggles full screen
 * and the system cursor, and pauses the game while open in the Game scene. Each closing path hides
 * the window with a reversed scale tween and picks its follow-up through the tween's finish
 * callback. The slider values are written to PlayerPrefs when the window is destroyed.
 */
using UnityEngine;

public class OptionsWindow : MonoBehaviour {
    [SerializeField]
    private TweenScale tweenPos;
    [SerializeField]
    private UISlider soundSlider;
    [SerializeField]
    private UISlider musicSlider;
    [SerializeField]
    private UISprite soundOfSprite;
    [SerializeField]
    private UISprite musicOfSprite;
    [SerializeField]
    private UIToggle fullScreen;
    [SerializeField]
    private UIToggle customCursor;


    [SerializeField]
    private GameObject btnsMainMenu;
    [SerializeField]
    private GameObject btnsGame;
    [SerializeField]
    private UILabel versionLable;
    public static string version = "1.0.21";
    void Awake()
    {
        if (Application.loadedLevelName == "MainMenu")
        {
            btnsMainMenu.SetActive(true);
            btnsGame.SetActive(false);
        }
        else
        {
            btnsMainMenu.SetActive(false);
            btnsGame.SetActive(true);
        }
        soundSlider.value = SoundController.SoundVolume;
        musicSlider.value = SoundController.MusicVolume;
        // The game is paused only in the Game scene, and Close restores timeScale to 1 under the
        // same check.
        if (Application.loadedLevelName == "Game")
        {
            Time.timeScale = 0;
        }
        if (Screen.fullScreen)
        {
            fullScreen.value = true;
        }
        else
        {
            fullScreen.value = false;
        }
        // The custom-cursor toggle is the inverse of whether the system cursor is shown.
        if (Screen.showCursor)
        {
            customCursor.value = false;
        }
        else
        {
            customCursor.value = true;
        }
        versionLable.text = version;
    }
    
	void Start () {
        CheckMusic();
        CheckSound();
        // Both checks run once before the change handlers are attached, so the muted icons match
        // the starting volumes.
        soundSlider.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "CheckSound") };
        musicSlider.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "CheckMusic") };
	}
   

    private void CheckSound()
    {
        SoundController.SoundVolume = soundSlider.value;
        // A value of exactly 0 shows the sound-off icon and any positive value hides it. The
        // activeSelf checks skip SetActive when the icon is already in the right state.
        if (soundSlider.value > 0)
        {
            if (soundOfSprite.gameObject.activeSelf)
                soundOfSprite.gameObject.SetActive(false);
        }
        else
        {
            if (!soundOfSprite.gameObject.activeSelf)
                soundOfSprite.gameObject.SetActive(true);
        }
    }

    private void CheckMusic()
    {
        SoundController.MusicVolume = musicSlider.value;
        // Same rule as CheckSound: the music-off icon shows only when the slider is at 0.
        if (musicSlider.value > 0)
        {
            if (musicOfSprite.gameObject.activeSelf)
                musicOfSprite.gameObject.SetActive(false);
        }
        else
        {
            if (!musicOfSprite.gameObject.activeSelf)
                musicOfSprite.gameObject.SetActive(true);
        }
    }

    public void CloseClick()
    {
        tweenPos.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "Close") };
        tweenPos.animationCurve = BaseWindow.hideCurve;
        tweenPos.duration = 0.3f;
        tweenPos.PlayReverse();
    }

    public void CheckScreenMode()
    {
        // Windowed mode switches to full screen at the desktop resolution. Full screen switches to
        // a window: 800x600 when the desktop height is 768 or less, and 1024x768 otherwise.
        if (!Screen.fullScreen)
        {            
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            if (Screen.currentResolution.height <= 768)
            {
                Screen.SetResolution(800, 600, false);
            }
            else
            {
                Screen.SetResolution(1024, 768, false);
            }

        }
    }

    public void CheckCursorMode()
    {
        Screen.showCursor = !customCursor.value;
        // Stores Screen.showCursor under the customCursor key, so a stored true means the system
        // cursor is shown.
        PlayerPrefsX.SetBool("customCursor", Screen.showCursor);
    }

    private void Close()
    {
        if (Application.loadedLevelName == "Game")
        {
            Time.timeScale = 1;
        }
        Destroy(gameObject);
    }
    public void HelpClick()
    {
        MenuController.runtime.OpenWindow(MenuController.Window.HelpWindow, true);
    }
    public void BtnBackToMapClick()
    {
        tweenPos.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "BackToMap") };
        tweenPos.animationCurve = BaseWindow.hideCurve;
        tweenPos.duration = 0.3f;
        tweenPos.PlayReverse();
    }

    /// <summary>
    /// Returns to the pause window. timeScale is not reset here, so the game stays paused.
    /// </summary>
    private void BackToMap()
    {
        MenuController.runtime.OpenWindow(MenuController.Window.PauseWin, true);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // The volumes are saved whenever the window is destroyed, whichever path closed it.
        PlayerPrefsX.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefsX.SetFloat("musicVolume", musicSlider.value);
    }
}
