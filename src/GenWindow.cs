/*
 * Lets the user switch one scene between a level editor and play mode, and saves and loads the
 * level layout under obstaklesParent. The static flags isPlayMode, isFirstLaunch and levelNum
 * outlive the scene reloads made by btnPlayClick and btnGenMode, and Awake reads them to pick
 * which buttons to show and whether to load the level. LoadLevel rebuilds the scene from
 * SaveAndLoad data in a fixed order: groups, then chips, then boosts, then the shuffle of random
 * groups, then the Scump objects. btnSaveClick walks the same hierarchy back into levelSettings;
 * it runs when the user presses save, before play, and on the auto-save timer in Update. The chip,
 * group and figure buttons place objects and open windows through GenWinController.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenWindow : MonoBehaviour
{

    /// <summary>
    /// Static handle to the live instance. It is set at the start of Awake, so other scripts can
    /// only use it once Awake has run.
    /// </summary>
    public static GenWindow runtime;
	public static bool isStart;

    public Transform obstaklesParent;

    [HideInInspector]
    public LevelSettings levelSettings;

    /// <summary>
    /// Static, so the mode chosen before Application.LoadLevel is still set when the reloaded
    /// scene's Awake runs.
    /// </summary>
    public static bool isPlayMode = true;
    private static bool isFirstLaunch = true;

    /// <summary>
    /// Number of the level being edited or played. It picks the save slot in SaveAndLoad, decides
    /// which chip buttons are unlocked and is shown on the level label.
    /// </summary>
    public static int levelNum = 1;

    [SerializeField]
    private GameObject btnsGen;

    [SerializeField]
    private GameObject btnsGenMinusLoad;
    [SerializeField]
    private GameObject btnReturnToGen;

    [SerializeField]
    private GameObject btnViewGrids;

    [SerializeField]
    private GameObject btnCursor;

    [SerializeField]
    private GameObject btnRotation;

    [SerializeField]
    private GameObject btnBoost;

    public gridUiversal gridH;

    [SerializeField]
    private GameObject gameInterface;

    [SerializeField]
    private GameObject[] chipsBtn;

    [SerializeField]
    private GameObject[] boostBtn;

    [SerializeField]
    private GameObject gridChipBtn;
    [SerializeField]
    private GameObject gridFiguresBtn;
    [SerializeField]
    private GameObject gridBoostBtn;

	[SerializeField]
	private UILabel levelNumLable;

	[SerializeField]
	private TweenAlpha savedLable;

    [SerializeField]
    private GameObject btnCreateGroup;

    [SerializeField]
    private GameObject btnCanMove;

    [SerializeField]
    private UIInput[] urnInput;

    [SerializeField]
    private UISprite bgBtnObstraclesOn;

    [SerializeField]
    private BtnFigure btnFigure;

    [SerializeField]
    private UIGrid figureGrid;

    [SerializeField]
    public TouchController touchcontroller;

    [HideInInspector]
    public static float sizeGrid;

	float curentTime;
	/// <summary>
	/// Seconds between automatic saves in editor mode; curentTime counts down from this value in
	/// Update.
	/// </summary>
	public float timeAutoSave = 120f;
		

    [HideInInspector]
    public List<GroupInspector> groupList = new List<GroupInspector>();

    /// <summary>
    /// Built anew by each LoadLevel: maps a chip's randomGroup number to every loaded chip that
    /// shares it, so those chips can swap positions with each other.
    /// </summary>
    private Dictionary<int, List<Transform>> randomDic = new Dictionary<int, List<Transform>>();
    private List<Vector3> positionForRandom = new List<Vector3>();

    /// <summary>
    /// Figure name to the chip layout stored for it; filled from SaveAndLoad.LoadPattern in Awake
    /// and written back on every save.
    /// </summary>
    public Dictionary<string, List<chipSetting>> figureDic = new Dictionary<string, List<chipSetting>>();

	void Awake()
	{
		runtime = this;
        QualitySettings.vSyncCount = 2;
        Application.targetFrameRate = 30;

        btnBoost.SetActive(false);

        // Play mode hides the editing tools and shows the game interface. Editor mode shows the
        // tools and loads the level at once, and on the first launch it also opens the chapter
        // window.
        if (isPlayMode)
        {
            btnsGen.SetActive(false);
            btnReturnToGen.SetActive(true);
            gameInterface.SetActive(true);

            gridChipBtn.gameObject.SetActive(false);

            btnCreateGroup.SetActive(false);
            btnCanMove.SetActive(false);
            btnViewGrids.SetActive(false);
            btnRotation.SetActive(false);
            btnCursor.SetActive(false);
            urnInput[0].transform.parent.gameObject.SetActive(false);
        }
        else
        {
			
            btnsGen.SetActive(true);
            btnReturnToGen.SetActive(false);
            gameInterface.SetActive(false);
            gameObject.gameObject.SetActive(true);

            btnCreateGroup.SetActive(true);
            btnCanMove.SetActive(true);
            btnViewGrids.SetActive(true);
            btnRotation.SetActive(true);
            btnCursor.SetActive(true);
            urnInput[0].transform.parent.gameObject.SetActive(true);

                
            CheckAvailabilityChips();
            LoadLevel();

            if (isFirstLaunch)
            {
				

                isFirstLaunch = false;
                btnLoadClick();
            }

        }

        // Figures are loaded in both modes. One BtnFigure is cloned per stored name and the grid
        // is repositioned afterwards so the new buttons are laid out.
        figureDic = SaveAndLoad.LoadPattern();
        if (figureDic.Count > 0)
        {
            foreach (string s in figureDic.Keys)
            {

                Transform t = (Instantiate(btnFigure.gameObject) as GameObject).transform;
                t.gameObject.SetActive(true);
                t.parent = figureGrid.transform;
                t.localScale = Vector3.one;
                t.GetComponent<BtnFigure>().SetNameFigure(s);
            }
            figureGrid.Reposition();
        }
	}
	void Start()
	{
        // timeScale goes back to 1 after each scene load. sizeGrid starts at 0, the same value the
        // grid cycle in btnGridsClick uses for its hidden state.
        Time.timeScale = 1;
        gridH.ClearGrid();
        sizeGrid = 0;

		curentTime = timeAutoSave;

        // Every score input calls UrnScoreChanged on change. These handlers are set here in Start,
        // after Awake's LoadLevel has already filled the fields.
        for (int i = 0; i < urnInput.Length; i++)
        {
            urnInput[i].onChange = new List<EventDelegate> { new EventDelegate(this, "UrnScoreChanged") };
        }
	}

    /// <summary>
    /// Each listed chip button is shown only once levelNum reaches its threshold. For example, at
    /// levelNum 31 buttons 16, 17, 19, 20, 21 and 23 are on, while 30, 37, 38, 39, 4, 5, 40 and 41
    /// stay off.
    /// </summary>
    void CheckAvailabilityChips()
    {
        chipsBtn[17].SetActive(levelNum >= 16 ? true : false);
        chipsBtn[20].SetActive(levelNum >= 16 ? true : false);
        chipsBtn[23].SetActive(levelNum >= 16 ? true : false);
        chipsBtn[16].SetActive(levelNum >= 16 ? true : false);

        chipsBtn[19].SetActive(levelNum >= 31 ? true : false);
        chipsBtn[21].SetActive(levelNum >= 31 ? true : false);

        chipsBtn[30].SetActive(levelNum >= 46 ? true : false);
        chipsBtn[37].SetActive(levelNum >= 46 ? true : false);

        chipsBtn[38].SetActive(levelNum >= 76 ? true : false);

        chipsBtn[39].SetActive(levelNum >= 91 ? true : false);

        chipsBtn[4].SetActive(levelNum >= 91 ? true : false);
        chipsBtn[5].SetActive(levelNum >= 91 ? true : false);

        chipsBtn[40].SetActive(levelNum >= 106 ? true : false);
        chipsBtn[41].SetActive(levelNum >= 106 ? true : false);
    }

    /// <summary>
    /// Renumbers the remaining groups with two-digit names that match their list index. For
    /// example, removing "01" from 00, 01, 02 renames 02 to "01", so the names GetindexByNameDebug
    /// matches stay in step with the list.
    /// </summary>
    public void RemoveGroup(GroupInspector g)
    {
        groupList.Remove(g);

        for (int i = 0; i < groupList.Count; i++)
        {
            groupList[i].transform.name = i.ToString("D2");
        }
    }

	/// <summary>
	/// Copies the live scene into levelSettings and writes it to the slot for levelNum. It also
	/// resets the auto-save countdown and saves the figure patterns.
	/// </summary>
	public void btnSaveClick()
	{
		ResetTimeAutoSave ();

        levelSettings.allChip.Clear();
        levelSettings.allGroup.Clear();
        levelSettings.allBost.Clear();

        SaveAndLoad.SavePattern(figureDic);

        // Empty or inactive groups are destroyed before saving, at once, so the scan of the field
        // below no longer finds them. The i-- keeps the loop on the element that slides into the
        // removed slot. Surviving groups are renamed to their list index first, so the names saved
        // for groups and for their chips agree.
        for (int i = 0; i < runtime.groupList.Count; i++)
        {
            runtime.groupList[i].gameObject.name = i.ToString("D2");

            if (!runtime.groupList[i].gameObject.activeSelf || runtime.groupList[i].transform.childCount == 0)
            {
                if (runtime.groupList[i].gameObject != null)
                {
                    DestroyImmediate(runtime.groupList[i].gameObject);
                    runtime.groupList.RemoveAt(i);
                    i--;
                }
            }

        }

        // Each group still under obstaklesParent is stored by world position and name. Its
        // movement settings are stored only if it carries a MovingObject.
        for (int i = 0; i < obstaklesParent.GetComponentsInChildren<GroupInspector>().Length; i++)
        {
            GroupInspector gi = obstaklesParent.GetComponentsInChildren<GroupInspector>()[i];


            groupSetting g = new groupSetting();


            g.posGroup = gi.transform.position;
            g.nameGroup = gi.transform.name;

            MovingObject mo = gi.transform.GetComponent<MovingObject>();
            if (mo != null)
            {
                g.isMoving = true;
                g.startPos = mo.startPos;
                g.endPos = mo.endPos;
                g.moveSpeed = mo.moveSpeed;
            }


            levelSettings.allGroup.Add(g);
        }

        // Each obstacle keeps its object name as nameChip. LoadLevel uses that name as the prefab
        // path under Prefab/obstakles, which is why it resets each clone's name after loading.
        for (int i = 0; i < obstaklesParent.GetComponentsInChildren<BaseObstacles>().Length; i++)
        {

            BaseObstacles bo = obstaklesParent.GetComponentsInChildren<BaseObstacles>()[i];
            chipSetting s = new chipSetting();


            s.nameChip = bo.name;
            s.posChip = bo.transform.position;
            s.rotationChip = bo.transform.rotation.eulerAngles;

            // Name tests use Contains, so any variant name that holds the text also gets the
            // teleport exits or the soap scale stored.
            if (bo.name.Contains("teleportGem"))
            {
                s.portalExit1 = (bo as TeleportGem).spaunPoint[0].transform.position;
                s.portalExit2 = (bo as TeleportGem).spaunPoint[1].transform.position;
            }

            if (bo.name.Contains("soap_gem"))
            {
                s.scale = (bo as SoapGem).scale;
            }

            // "none" marks a chip placed straight under obstaklesParent; LoadLevel checks for the
            // same string before looking up a group.
            if (bo.transform.parent.GetComponent<GroupInspector>() != null)
            {
                s.groupname = bo.transform.parent.name;
            }
            else
            {
                s.groupname = "none";
            }

            MovingObject mo = bo.transform.GetComponent<MovingObject>();
            if (mo != null)
            {
                s.isMoving = true;
                s.startPos = mo.startPos;
                s.endPos = mo.endPos;
                s.moveSpeed = mo.moveSpeed;
            }

            DoubleClick db = bo.transform.GetComponent<DoubleClick>();

            // -1 means the chip takes part in no shuffle; LoadLevel adds only chips with another
            // value to randomDic.
            if (db != null)
            {
                s.randomGroup = db.randomGroup;
            }
            else
            {
                s.randomGroup = -1;
            }
            // The tiled height is stored whenever there is a TiledSprite, but LoadLevel restores
            // it only when it is above 0.
            TiledSprite ts = bo.transform.GetComponent<TiledSprite>();
            if (ts != null)
            {
                s.higth = ts.height;
            }

            levelSettings.allChip.Add(s);
        }

        for (int i = 0; i < obstaklesParent.GetComponentsInChildren<Bosts>().Length; i++)
        {
            bostSettings b = new bostSettings();
            Bosts bo = obstaklesParent.GetComponentsInChildren<Bosts>()[i];

            b.nameBoost = bo.name;
            b.posBost = bo.transform.position;


            levelSettings.allBost.Add(b);
        }

        // allScump is cleared here, just before it is refilled; the other three lists were cleared
        // at the top of the method.
        levelSettings.allScump.Clear();

        for (int i = 0; i < obstaklesParent.GetComponentsInChildren<BaseAntiBosts>().Length; i++)
        {
            scumpSettings sc = new scumpSettings(obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i].gameObject.name,
                obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i].scoreToFire,obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i].transform.position);

            // The extra sucker fields are matched by the exact name "SuckerGem", the same test
            // LoadLevel uses when it restores them.
            if (obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i].gameObject.name == "SuckerGem")
            {
                sc.canRotating = (obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i] as SuckerGem).isRotating;
                sc.suckerCount = (obstaklesParent.GetComponentsInChildren<BaseAntiBosts>()[i] as SuckerGem).pointCount;
            }
            levelSettings.allScump.Add(sc);


        }


        SaveAndLoad.SaveLevel(levelSettings, levelNum);

		// The saved label's alpha tween is started again from its beginning to show the save
		// notice.
		savedLable.enabled = true;
		savedLable.ResetToBeginning();
	}

	public void btnLoadClick()
	{
        GenWinController.runtime.OpenWindow(GenWinController.Window.ChatperWin);
	}
	public void btnCreateClick()
	{
        GenWinController.runtime.OpenWindow(GenWinController.Window.CreateGroupWin);
	}


    void Update()
    {
        // On a first launch, any mouse press reloads the scene in editor mode. In editor mode
        // Awake has already cleared isFirstLaunch, so this does not fire there.
        if (isFirstLaunch && Input.GetMouseButton(0))
        {
            btnGenMode();
        }

        // The auto-save runs only in editor mode. For example, with timeAutoSave at 120,
        // btnSaveClick runs after 120 seconds and the countdown starts over.
        if (!isPlayMode)
        {
            curentTime -= Time.deltaTime;
            if (curentTime <= 0)
            {
                btnSaveClick();
                ResetTimeAutoSave();
            }
        }
    }

	void LateUpdate()
	{
		levelNumLable.text = "Level " + levelNum;
	}

    /// <summary>
    /// Rebuilds the scene for levelNum. Groups are created before chips so that GetindexByNameDebug
    /// can find each chip's group by name while the chips are parented.
    /// </summary>
    public void LoadLevel()
    {
        touchcontroller.ClearTrash();
        btnsGenMinusLoad.SetActive(true);

        Debug.Log("Level start " + levelNum);
        levelSettings = SaveAndLoad.LoadLevel(levelNum);
     
        // DestroyImmediate removes each child at once, so childCount drops and the loop ends. With
        // a deferred Destroy, child 0 would stay in place and the loop would not end.
        while (obstaklesParent.childCount != 0)
        {
            DestroyImmediate(obstaklesParent.GetChild(0).gameObject);
        }
        
        this.groupList.Clear();

        for (int i = 0; i < levelSettings.allGroup.Count; i++)
        {
            GameObject g = new GameObject(levelSettings.allGroup[i].nameGroup);
            g.transform.parent = obstaklesParent;
            g.transform.position = levelSettings.allGroup[i].posGroup; ;

            if (levelSettings.allGroup[i].isMoving)
            {
                MovingObject mo = g.AddComponent<MovingObject>();
                mo.SetParametr(levelSettings.allGroup[i].startPos, levelSettings.allGroup[i].endPos, levelSettings.allGroup[i].moveSpeed);
            }

            this.groupList.Add(g.AddComponent<GroupInspector>());


        }

        randomDic.Clear();
        positionForRandom.Clear();

        for (var i = 0; i < levelSettings.allChip.Count; i++)
        {


            Transform o = null;
            Object go = Resources.Load("Prefab/obstakles/" + levelSettings.allChip[i].nameChip);
            if (go != null)
            {
                o = (Instantiate(go) as GameObject).transform;
            }
            if (o != null)
            {
				// Every loaded chip gets a DoubleClick that carries its randomGroup, so a later
				// save writes the same value back.
				DoubleClick d = o.gameObject.AddComponent<DoubleClick>();
                d.randomGroup = levelSettings.allChip[i].randomGroup;
                if (d.randomGroup != -1)
                {
                    if (randomDic.ContainsKey(d.randomGroup))
                    {
                        randomDic[d.randomGroup].Add(o.transform);
                    }
                    else
                    {
                        randomDic.Add(d.randomGroup, new List<Transform> { o });
                    } 
                }
                
                // Instantiate gives the clone a "(Clone)" suffix; the saved name is put back so
                // the next save and load find the prefab again.
                o.name = levelSettings.allChip[i].nameChip;
                o.parent = obstaklesParent;
                o.position = levelSettings.allChip[i].posChip;

                BaseObstacles bo = o.GetComponent<BaseObstacles>();

				// Chips whose name contains "athlete_Gem" have their Rigidbody2D made kinematic,
				// so physics does not move them while they are placed.
				if(o.name.Contains("athlete_Gem"))
					o.GetComponent<Rigidbody2D>().isKinematic = true;

                // The saved rotation is applied only when the obstacle allows rotation; other
                // chips keep the prefab's rotation.
                if (bo != null && bo.canRotate)
                {
                    o.rotation = Quaternion.Euler(levelSettings.allChip[i].rotationChip);
                }

                if (o.name.Contains("teleportGem") && bo != null)
                {
                    (bo as TeleportGem).spaunPoint[0].position = levelSettings.allChip[i].portalExit1;
                    (bo as TeleportGem).spaunPoint[1].position = levelSettings.allChip[i].portalExit2;
                }

                if (bo != null && levelSettings.allChip[i].higth > 0)
                {
                    TiledSprite ts = o.GetComponent<TiledSprite>();
                    if (ts != null)
                    {

                        ts.height = levelSettings.allChip[i].higth;
                    }
                }

                if (o.name.Contains("soap_gem") && bo != null)
                {
                    (bo as SoapGem).scale = levelSettings.allChip[i].scale;
                }

                // If no group with that name exists, the chip stays directly under
                // obstaklesParent.
                if (levelSettings.allChip[i].groupname != "none")
                {

               

                    int index = GetindexByNameDebug(levelSettings.allChip[i].groupname);
                    if (index != -1)
                    {
                        o.parent = this.groupList[index].transform;
                    }
                }

                if (levelSettings.allChip[i].isMoving)
                {
                    MovingObject mo = o.gameObject.AddComponent<MovingObject>();
                    mo.SetParametr(levelSettings.allChip[i].startPos, levelSettings.allChip[i].endPos, levelSettings.allChip[i].moveSpeed);
                }

            }

        }

        for (var i = 0; i < levelSettings.allBost.Count; i++)
        {


            Transform b = null;
            Object go = Resources.Load("Prefab/bost/" + levelSettings.allBost[i].nameBoost);
            if (go != null)
            {
                b = (Instantiate(go) as GameObject).transform;
            }
            if (b != null)
            {
                b.name = levelSettings.allBost[i].nameBoost;
                b.parent = obstaklesParent;
                b.position = levelSettings.allBost[i].posBost;
            }
        }

        // Shuffles positions within each random group. For example, chips A, B and C at p1, p2, p3
        // fill the pool with [p1, p2, p3]. A might draw p3, leaving [p1, p2], then B draws from
        // those two and C takes the last. The pool is empty again before the next group.
        foreach (KeyValuePair<int, List<Transform>> kvp in randomDic)
        {
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                positionForRandom.Add(kvp.Value[i].position);
            }
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                int ran = Random.Range(0, positionForRandom.Count);
                kvp.Value[i].position = positionForRandom[ran];;
                positionForRandom.RemoveAt(ran);

            }
        }

        for (var i = 0; i < levelSettings.allScump.Count; i++)
        {


            Transform b = null;
            Object go = Resources.Load("Prefab/antiBoost/" + levelSettings.allScump[i].nameScump);
            if (go != null)
            {
                b = (Instantiate(go) as GameObject).transform;
            }
            if (b != null)
            {
                b.name = levelSettings.allScump[i].nameScump;
                b.parent = obstaklesParent;
                b.position = levelSettings.allScump[i].posScump;
                // The saved score threshold is written onto the loaded object's BaseAntiBosts
                // component.
                b.GetComponent<BaseAntiBosts>().scoreToFire = levelSettings.allScump[i].scoreValue;

                if (levelSettings.allScump[i].nameScump == "SuckerGem")
                {
                    SuckerGem sc = b.GetComponent<SuckerGem>();
                    sc.pointCount = levelSettings.allScump[i].suckerCount;
                    sc.isRotating = levelSettings.allScump[i].canRotating;
                }
            }
        }



        // Each saved cap score fills the input at the same index, so urnInput needs at least as
        // many entries as capScores.
        for (int i = 0; i < levelSettings.capScores.Length; i++)
        {
            urnInput[i].value = levelSettings.capScores[i].ToString();
        }

        // Runs again because levelNum may have changed since Awake, which changes which chip
        // buttons are unlocked.
        CheckAvailabilityChips();
    }

    /// <summary>
    /// Linear search that returns the index of the first group with that exact name, or -1 if none
    /// matches.
    /// </summary>
    int GetindexByNameDebug(string groupName)
    {
        for (int i = 0; i < groupList.Count; i++)
        {
            if (this.groupList[i].gameObject.name == groupName)
            {
                return i;
            }
        }
        return -1;
    }

	public void btnSettingClick ()
	{
        GenWinController.runtime.OpenWindow(GenWinController.Window.SettingWin);
	}

    /// <summary>
    /// Places a saved figure as a new group. The group is named after the current group count, so
    /// with 3 groups it becomes "03", which is its index after the Add.
    /// </summary>
    public void BtnFigureClick(string  _name)
    {
        Debug.Log("load ");

        if (figureDic.ContainsKey(_name))
        {
            GameObject g = new GameObject(groupList.Count.ToString("D2"));
            g.transform.parent = obstaklesParent;
            g.transform.localScale = Vector3.one;
            g.transform.position = Vector3.zero;
            GroupInspector gi = g.AddComponent<GroupInspector>();
            gi.gameObject.name = g.name;
            groupList.Add(gi);
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < figureDic[_name].Count; i++)
            {
                Transform t = null;
                Object co = Resources.Load("Prefab/obstakles/" + figureDic[_name][i].nameChip);
                if (co != null)
                {
                    t = (Instantiate(co) as GameObject).transform;
                }
                if (t != null)
                {
                    t.position = figureDic[_name][i].posChip;
                    t.name = figureDic[_name][i].nameChip;

                    BaseObstacles bo = t.GetComponent<BaseObstacles>();
                    if (bo != null && bo.canRotate)
                    {
                        t.rotation = Quaternion.Euler(figureDic[_name][i].rotationChip);
                    }
                    t.parent = g.transform;
                    pos += t.localPosition;
                    t.gameObject.AddComponent<DoubleClick>();
                }

            }
            // Centres the figure on its group. Chips at local (1,0) and (3,0) sum to (4,0), the
            // average is (2,0), and they end up at (-1,0) and (1,0). The divisor is the figure's
            // entry count, including entries whose prefab did not load.
            pos /= figureDic[_name].Count;
            for (int i = 0; i < g.transform.childCount; i++)
            {
                g.transform.GetChild(i).localPosition -= pos;
            }


        }

    }

	/// <summary>
	/// Saves first, then sets isPlayMode before the reload so that Awake in the reloaded scene
	/// takes the play branch.
	/// </summary>
	public void btnPlayClick()
	{
		btnSaveClick ();
        touchcontroller.ClearTrash();
        isPlayMode = true;
		Application.LoadLevel(Application.loadedLevel);

	}

    /// <summary>
    /// Reloads the scene with isPlayMode cleared, so Awake takes the editor branch.
    /// </summary>
    public void btnGenMode()
    {
        isPlayMode = false;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void btnCursorClick()
    {
        touchcontroller.isCursor = true;
        touchcontroller.isRotation = false;

        touchcontroller.UpdateSelectIcons();
       
        btnCursor.GetComponentInChildren<UISprite>().spriteName = "cursor_on";
        btnRotation.GetComponentInChildren<UISprite>().spriteName = "rotation";
    }

    /// <summary>
    /// When not everything is selected, the static TouchController.doubleClick is set as well. The
    /// cursor and rotation sprites are swapped so only the active tool shows its "_on" sprite.
    /// </summary>
    public void btnRotationClick()
    {
        touchcontroller.isCursor = false;
        touchcontroller.isRotation = true;
        touchcontroller.UpdateSelectIcons();
        if (!touchcontroller.isSelectAll)
            TouchController.doubleClick = true;
        btnCursor.GetComponentInChildren<UISprite>().spriteName = "cursor";
        btnRotation.GetComponentInChildren<UISprite>().spriteName = "rotation_on";
    }

    int key;

    /// <summary>
    /// Each press moves through 0.8, 0.4 and 0.2 grid sizes and then hides the grid. The fourth
    /// press sets sizeGrid to 0 and key back to 0, so the next press starts again at 0.8.
    /// </summary>
    public void btnGridsClick()
    {
        key++;
        gridH.gameObject.SetActive(true);
        gridH.ClearGrid();

        switch(key)
        {
            case 1:
                        btnViewGrids.GetComponentInChildren<UISprite>().spriteName = "grid_on1";
                        sizeGrid = 0.8f;
                        gridH.ViewGrid(sizeGrid);
                        break;
            case 2:
                        btnViewGrids.GetComponentInChildren<UISprite>().spriteName = "grid_on2";
                        sizeGrid = 0.4f;
                        gridH.ViewGrid(sizeGrid);
                        break;
            case 3:
                        btnViewGrids.GetComponentInChildren<UISprite>().spriteName = "grid_on3";
                        sizeGrid = 0.2f;
                        gridH.ViewGrid(sizeGrid);
                        break;
            case 4:
                        sizeGrid = 0;
                        btnViewGrids.GetComponentInChildren<UISprite>().spriteName = "grid_off";
                        gridH.gameObject.SetActive(false);
                        key = 0;
                        break;
        }
    }

    /// <summary>
    /// The changed input's object name is parsed as the capScores index, so the inputs must be
    /// named "0", "1" and so on. Empty text is ignored; for example, typing "12" into input "1"
    /// sets capScores[1] to 12.
    /// </summary>
    void UrnScoreChanged()
    {
        if (string.IsNullOrEmpty(UIInput.current.value)) return;

        levelSettings.capScores[int.Parse(UIInput.current.name)] = int.Parse(UIInput.current.value);
    }


    /// <summary>
    /// The three tab buttons are ignored in play mode; each shows one of the three button grids,
    /// hides the other two and swaps the marks sprite to match.
    /// </summary>
    public void btnObstraclesOnClick()
    {
        if (isPlayMode) return;

        gridChipBtn.SetActive(true);
        gridFiguresBtn.SetActive(false);
        gridBoostBtn.SetActive(false);

        bgBtnObstraclesOn.spriteName = "marks_1";
    }

    public void btnFigureOnClick()
    {
        if (isPlayMode) return;

        gridFiguresBtn.SetActive(true);
        gridChipBtn.SetActive(false);
        gridBoostBtn.SetActive(false);

        bgBtnObstraclesOn.spriteName = "marks_2";
    }

    public void btnTreeClick()
    {
        if (isPlayMode) return;

        gridChipBtn.SetActive(false);
        gridFiguresBtn.SetActive(false);
        gridBoostBtn.SetActive(true);

        bgBtnObstraclesOn.spriteName = "marks_3";
    }

	/// <summary>
	/// Restarts the auto-save countdown at timeAutoSave; btnSaveClick calls this, so a manual save
	/// also postpones the next automatic one.
	/// </summary>
	public void ResetTimeAutoSave()
	{
		curentTime = timeAutoSave;
	}
}
