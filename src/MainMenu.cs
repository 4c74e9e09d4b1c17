/*
 * Runs the main menu. It plays the menu music, restores the saved map position, keeps the map
 * centred on it after each screen resize, and sends its buttons to level loading or menu windows.
 * The resize handler added in Start is removed in OnDestroy, which also stops the menu music.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    [SerializeField]
    private UICenterOnChild centerChild; 

    private Vector3 lastPos;
	void Start () {
        SoundController.MusicPlay("menumusic", true);
        // lastPos is read from PlayerPrefs only while it is still zero. The default is the current
        // local position, so with nothing saved the map stays where it is.
        if (lastPos == Vector3.zero)
            lastPos = SaveAndLoad.stringToVector3(PlayerPrefsX.GetString("lastPos", transform.localPosition.ToString()));
        UICamera.onScreenResize += Center;
        Center();
	}

    public void Center()        
    {        
        // Clamps the saved y between CenterMapShift and CenterMapShiftTop before centring. Any y
        // at or above the top value gives the top value.
        float posY = lastPos.y >= MapScale.CenterMapShift ? lastPos.y : MapScale.CenterMapShift;
        posY = lastPos.y >= MapScale.CenterMapShiftTop ? MapScale.CenterMapShiftTop : posY;
        centerChild.transform.localPosition = new Vector3(0, posY, 0);
        centerChild.CenterOn(centerChild.transform);
    }

	public void StarGame () 
    {
        // When only the first level is open, the first comic plays before level select.
        if (GlobalDataKeeper.openedLevel == 1)
        {
            ComicsWindow.comicsNum = 1;
            AnimatedPreloader.LoadLevel("Comics");
        }
        else
        {
            AnimatedPreloader.LoadLevel("LevelSelect");
        }
	}
    public void HelpClick()
    {
		MenuController.runtime.OpenWindow(MenuController.Window.HelpWindow, true);
    }
    public void CreditsClick()
    {
		MenuController.runtime.OpenWindow(MenuController.Window.CreditsWindow, true);
    }
    public void ExitClick()
    {
		MenuController.runtime.OpenWindow(MenuController.Window.QuitConfirm, true);
    }
    void OnDestroy()
    {
        UICamera.onScreenResize -= Center;
        SoundController.MusicStop("menumusic");
    }
	/// <summary>
	/// Draws four immediate-mode buttons in the top-left corner that call the bfgManager branding,
	/// more-games, support and ads functions.
	/// </summary>
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 150, 100), "Branding"))
			bfgManager.startBranding();
		if (GUI.Button(new Rect(10, 110, 150, 100), "Show more G"))
			bfgManager.showMoreGames();
		if (GUI.Button(new Rect(10, 210, 150, 100), "Show Supp"))
			bfgManager.showSupport();
		if (GUI.Button(new Rect(10, 310, 150, 100), "Show Ads"))
			bfgManager.startAds();
	}
}
