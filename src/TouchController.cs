/*
 * Turns pointer, keyboard and palette-button input into edits of obstacle pieces on a level. A
 * palette press (OnPress) clones a serialized prefab under obstaclesParent and makes it the only
 * selection. Mouse drags, arrow keys and the C, V, Z, X and Delete keys then act on the shared
 * selection: chipForMove holds the selected transforms, selectIcoList holds marker copies drawn at
 * their positions, and curentGroup, curentChipForMove and selectObject mark the focused group and
 * piece. Many edits record a history entry through AddToHistory, and undo and redo move the cursor
 * historyIndex over CancelsList. LateUpdate draws a line between the focused MovingObject's start
 * and end points.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public class TouchController : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Marker prefab. A copy is made for each highlighted piece and kept in selectIcoList, and
    /// every copy is destroyed whenever the selection is rebuilt.
    /// </summary>
    [SerializeField]
    private SpriteRenderer selectedIco;
    /// <summary>
    /// Marker prefab for rotation mode. Its copies are parented to the rotated piece or group, so
    /// they turn with it, and are kept in rotationIcoList.
    /// </summary>
    [SerializeField]
    private SpriteRenderer rotationIco;
    /// <summary>
    /// LateUpdate shows this line while a MovingObject is focused and hides it otherwise.
    /// </summary>
    [SerializeField]
    private LineRenderer linerender;

    /// <summary>
    /// Selects the move-and-select behaviour. Update, OnPress and the icon builders branch on this
    /// flag and on isRotation; a new piece is only spawned while it is true.
    /// </summary>
    [HideInInspector]
    public bool isCursor=true;


   

    /// <summary>
    /// posX, posY and rotationZ are filled by UpdateInputValue with rounded values. SubmitValue
    /// reads them back with float.Parse.
    /// </summary>
    [SerializeField]
    private UIInput posX;
    [SerializeField]
    private UIInput posY;
    [SerializeField]
    private UIInput rotationZ;
    [SerializeField]
    private GameObject parentInput;

    /// <summary>
    /// CheckMovingObject, AddMovingObject and RemoveMovingObject keep this panel and
    /// btnAddMovingObject in opposite states. The panel shows while the focused piece has a
    /// MovingObject, and the button shows while it has none.
    /// </summary>
    [SerializeField]
    private GameObject parentMoveSeting;
    [SerializeField]
    private GameObject btnAddMovingObject;


    /// <summary>
    /// Start loads it from GameController.canMoving, and OnOfMoving writes the toggle's value back
    /// to that static.
    /// </summary>
    [SerializeField]
    private UIToggle canMoveTogle;
    [SerializeField]
    private UIInput moveSpeedInput;
    /// <summary>
    /// MovingObject on the focused piece, or null. LateUpdate reads it every frame to place the
    /// path line.
    /// </summary>
    private MovingObject curMovingObject;



     #region Figures
    /// <summary>
    /// Prefab references that OnPress picks from by palette button name. Several buttons share one
    /// prefab and differ only by a spawn rotation or a SoapGem scale.
    /// </summary>
    [SerializeField]
    private Transform athlete_Gem;
    [SerializeField]
    private Transform green_Gem;
    [SerializeField]
    private Transform simple1_Gem;
    [SerializeField]
    private Transform simple2_Gem;
    [SerializeField]
    private Transform spring_Gem;
    [SerializeField]
    private Transform triple_Gem;
    [SerializeField]
    private Transform wall_Gem;
    [SerializeField]
    private Transform wings1_Gem;
    [SerializeField]
    private Transform wings1L_Gem;
    [SerializeField]
    private Transform chain_gem;
    [SerializeField]
    private Transform wind;
    [SerializeField]
    private Transform stone_Gem;
    [SerializeField]
    private Transform cannon_Gem;
    [SerializeField]
    private Transform ten_Gem;
    [SerializeField]
    private Transform wings2_Gem;
    [SerializeField]
    private Transform columnHead_Gem;
    [SerializeField]
    private Transform wall_Butt_Gem;
    [SerializeField]
    private Transform wall_Head_Gem;
    [SerializeField]
    private Transform wall_bendL_Gem;
    [SerializeField]
    private Transform wall_big_roundL_Gem;
    [SerializeField]
    private Transform wall_smallL_Gem;
    [SerializeField]
    private Transform wall_Gem_tiled;
    [SerializeField]
    private Transform circlesMidle;
    [SerializeField]
    private Transform circlesSmall;
    [SerializeField]
    private Transform circlesSmColumn;
    [SerializeField]
    private Transform circlesMdColumn;
    [SerializeField]
    private Transform squirelsmall;
    [SerializeField]
    private Transform squirelBig;
    [SerializeField]
    private Transform spike_Gem;
    [SerializeField]
    private Transform cap_boost;
    [SerializeField]
    private Transform double_boost;
    [SerializeField]
    private Transform large_boost;
    [SerializeField]
    private Transform less_boost;
    [SerializeField]
    private Transform score_boost;
    [SerializeField]
    private Transform fire_boost;
    [SerializeField]
    private Transform columnLong_Gem;
    [SerializeField]
    private Transform columnShort_Gem;
    [SerializeField]
    private Transform columnRound1_Gem;
    [SerializeField]
    private Transform columnRound2_Gem;
    [SerializeField]
    private Transform petrefecation;
    [SerializeField]
    private Transform suckerGem;
    [SerializeField]
    private Transform blackHole;
    [SerializeField]
    private Transform lizunGem;
    [SerializeField]
    private Transform portal;
    [SerializeField]
    private Transform soapgem;
    [SerializeField]
    private Transform alarmOf;
    [SerializeField]
    private Transform alarmOn;
    #endregion
    [SerializeField]
    private GameObject btnSaveFigure;
    /// <summary>
    /// Its text is the dictionary key under which SaveFigure stores the selection.
    /// </summary>
    [SerializeField]
    private UIInput nameFigure;
    /// <summary>
    /// SaveFigure restarts this tween when the typed figure name is already taken.
    /// </summary>
    [SerializeField]
    private TweenAlpha hasFigureLable;

    /// <summary>
    /// Shown while the pressed piece is a child of a GroupInspector, and hidden when a plain piece
    /// is pressed.
    /// </summary>
    [SerializeField]
    private GameObject btnSelectGroup;

    [SerializeField]
    private Transform btnGroup;
    [SerializeField]
    private UIGrid groupGrid;

    /// <summary>
    /// Prefab chosen by the current palette press. It is cleared on release, so a press whose
    /// button name matches no case leaves it null and spawns nothing.
    /// </summary>
    private Transform instantiateChip;
    /// <summary>
    /// Parent for newly spawned pieces and for the copies made by MirrorBtnClick.
    /// </summary>
    [SerializeField]
    private Transform obstaclesParent;
    #region doubleClick
    /// <summary>
    /// Static, so every instance shares it. When a piece is under the pointer, Update reads the
    /// flag and clears it on each branch; OnPress raises it after spawning a group prefab.
    /// </summary>
    [HideInInspector]
    public static bool doubleClick = false;
    [HideInInspector]
    public  bool isRotation;
    #endregion
    #region ctrl+v
    /// <summary>
    /// Set by C only when something is selected and highlighted. V does nothing until it is set,
    /// and clears it after one paste.
    /// </summary>
    private bool isPaste;
    /// <summary>
    /// Holds the transforms selected when C was pressed. V clones whatever those objects look like
    /// at the moment V is pressed.
    /// </summary>
    private List<Transform> pasteChip= new List<Transform>();
    #endregion

    #region Seting figure
    //Seting figure
    [HideInInspector]
    public static float rotaion;
    #endregion
    #region cancel & redo
    /// <summary>
    /// ClearTrash destroys every non-null object in this list and then empties it.
    /// </summary>
    public List<Transform> trashcan = new List<Transform>();
    /// <summary>
    /// History entries in order. Entries before historyIndex are applied, and entries from
    /// historyIndex onward can be redone.
    /// </summary>
    private List<Repeal> CancelsList=new List<Repeal>();
    private int historyIndex = 0;
    #endregion

    /// <summary>
    /// Reused for two things: the grid-snapped target of a mouse drag, and the offset of an
    /// arrow-key step. Vector3.zero means "no point found" or "no step", and the arrow-key path
    /// resets it to zero after it moves anything.
    /// </summary>
    private Vector3 newPosition = Vector3.zero;

    /// <summary>
    /// Cast to int for Input.GetMouseButton, so the enum values must match Unity's button indices.
    /// </summary>
    [HideInInspector]
    public MouseButtons mouseButton;
    /// <summary>
    /// False on the first frame of a press and true for the rest of it. This is how the first-frame
    /// pick is told apart from dragging.
    /// </summary>
    private bool isMouseButtonDown;
    /// <summary>
    /// Set only when a press lands on a piece. Cleared on release, so dragging empty space moves
    /// nothing.
    /// </summary>
    private bool canDrag;
    /// <summary>
    /// Pointer world position from the previous frame. Free dragging moves the selection by the
    /// difference from mousePos.
    /// </summary>
    private Vector2 curTouchPos;
    private Vector2 mousePos;
    private Vector2 delta;

    /// <summary>
    /// Current selection. Grid dragging assumes that entry i and marker i in selectIcoList belong
    /// to the same piece.
    /// </summary>
    private List<Transform> chipForMove = new List<Transform>();
    /// <summary>
    /// Piece picked by the last press. It stays set after release, so the per-frame mode branches
    /// in Update keep acting on it.
    /// </summary>
    private Transform objectUnderTouch;
    private List<Transform> selectIcoList = new List<Transform>();

    /// <summary>
    /// Next value handed out by SetRandomGroup. It starts at -1, so the first call tags pieces with
    /// -1.
    /// </summary>
    public static int lastRandomGroup = -1;

    /// <summary>
    /// Focused piece for numeric input and MovingObject settings. SelectGroup sets it to the group
    /// root.
    /// </summary>
    private Transform curentChipForMove;
    /// <summary>
    /// Group root of the pressed piece, or null when that piece has no GroupInspector parent.
    /// </summary>
    private Transform curentGroup;



    #region Roration
    private RotateCharacter rotateCharacter;
    /// <summary>
    /// Every RotateCharacter added by this class. removeRotateCharacte destroys them all at once.
    /// </summary>
    private List<RotateCharacter> rotateList = new List<RotateCharacter>();
    private List<Transform> rotationIcoList = new List<Transform>();

    /// <summary>
    /// True when a whole group is highlighted, or in cursor mode when more than two markers exist.
    /// A group is only made the rotation target while this is true.
    /// </summary>
    [HideInInspector]
    public bool isSelectAll;

    #endregion

    #region keyBoard
    /// <summary>
    /// GameObject of the last pressed piece on layer 8, 0 or 14, or of the newest spawned piece.
    /// Grid snapping, input fields and UpdateView all anchor on it, so they need it set.
    /// </summary>
    private GameObject selectObject;
    /// <summary>
    /// Step multiplier for arrow keys: 5 while Left Shift is held, otherwise 1.
    /// </summary>
    private int shag = 1;
    #endregion
    #endregion

    /// <summary>
    /// Hides the group, moving-object add and moving-settings controls until a selection calls for
    /// them.
    /// </summary>
    private void Start()
    {
        btnSelectGroup.SetActive(false);
        // The EventDelegate names SetSpeed by string, so renaming that method means changing this
        // string as well.
        moveSpeedInput.onChange = new List<EventDelegate> { new EventDelegate(this, "SetSpeed") };
        parentMoveSeting.SetActive(false);
        btnAddMovingObject.gameObject.SetActive(false);

        canMoveTogle.value = GameController.canMoving;
        
    }

    private bool izGroupRotation;
    /// <summary>
    /// Object that the X, Y and R fields read and write: the parent of selectObject while a group
    /// is selected, otherwise a single piece.
    /// </summary>
    private Transform objectForNewPos;

    private void Update()
    {
        // Skips all editing while play mode is on, or while this object's grandparent has more
        // than two children.
        if (GenWindow.isPlayMode||transform.parent.parent.childCount>2)
        {
            return;
        }

        #region for Rotir and SelectGroup
        // A double click on a piece is handled in one of three ways. In cursor mode, a group child
        // selects its whole group. In rotation mode, a piece without RotateCharacter gets one.
        // Otherwise the flag is only cleared.
        if (doubleClick && objectUnderTouch != null)
        {

            if (objectUnderTouch.parent.GetComponent<GroupInspector>() != null && isCursor)
            {
                removeRotateCharacte();
                doubleClick = false;
                curentGroup = objectUnderTouch.parent;
                SelectGroup();
                btnSelectGroup.SetActive(true);
            }
            else if (isRotation && objectUnderTouch.GetComponent<RotateCharacter>() == null)
            {
                removeRotateCharacte();
                doubleClick = false;
                // Earlier rotation components were removed just before this, so after the add this
                // piece is the only entry in rotateList.
                rotateCharacter = objectUnderTouch.gameObject.AddComponent<RotateCharacter>();
                curentChipForMove = objectUnderTouch;
                rotateList.Add(rotateCharacter);

                isSelectAll = false;
                UpdateSelectIcons();
            }
            else
            {
                doubleClick = false;
            }
        }


        // In rotation mode every frame clears the select markers. While no rotation target exists,
        // it attaches RotateCharacter to the pressed piece, or to its group when the group is
        // already fully selected, so only one target exists at a time.
        if (isRotation && objectUnderTouch != null)
        {
            if (selectIcoList.Count != 0)
            {
                for (int index = 0; index < selectIcoList.Count; index++)
                {
                    Destroy(selectIcoList[index].gameObject);
                }
                selectIcoList.Clear();
            }

            if (objectUnderTouch.parent.GetComponent<GroupInspector>() != null && rotateList.Count == 0)// выделение группы при поворате
            {
                if (objectUnderTouch.parent.GetComponent<RotateCharacter>() == null && isSelectAll)// нужно что бы группа уже была выделена для повортоа группы
                {
                    rotateCharacter = objectUnderTouch.parent.gameObject.AddComponent<RotateCharacter>();
                    rotateList.Add(rotateCharacter);
                    SelectGroup();
                }
            }
            else if (rotateList.Count == 0 && objectUnderTouch.gameObject.GetComponent<RotateCharacter>() == null)
            {
                rotateCharacter = objectUnderTouch.gameObject.AddComponent<RotateCharacter>();
                rotateList.Add(rotateCharacter);
            }
        }

        // In cursor mode every frame strips rotation components and rotation markers, so switching
        // modes leaves none behind.
        if (isCursor && objectUnderTouch != null)
        {
            removeRotateCharacte();
            if (rotationIcoList.Count != 0)
            {
                for (int index = 0; index < rotationIcoList.Count; index++)
                {
                    Destroy(rotationIcoList[index].gameObject);
                }
                rotationIcoList.Clear();
            }
        }
        #endregion

        #region Silect and Paste
        // The C key stores the selection for a later paste, but only when both the selection and
        // its markers are non-empty.
        if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("ctrl + c");
            if (selectIcoList.Count>0&&chipForMove.Count>0)
            {                
                isPaste = true;
                pasteChip.Clear();
                foreach (Transform chip in chipForMove)
                {
                    pasteChip.Add(chip);                   
                }          
                Debug.Log("ctrl + c"+pasteChip.Count);
            }
        }
        // The V key clones each stored piece into its original's parent at the same world
        // position. The clones become the new selection, each with a marker one unit further along
        // z.
        if (Input.GetKeyDown(KeyCode.V))
        {
            if (!isPaste)
            {
                
                return;
            }
            Debug.Log("ctrl + v");
            chipForMove.Clear();
            for (int index = 0; index < selectIcoList.Count; index++)
            {
                Destroy(selectIcoList[index].gameObject);
            }
            selectIcoList.Clear();
            Debug.Log("count = "+pasteChip.Count);
            foreach (Transform chip in pasteChip)
            {                
                Transform tempChip = Instantiate(chip) as Transform;
                tempChip.position = chip.position;
                tempChip.parent = chip.parent;        
                if (tempChip.GetComponent<GroupInspector>() != null)
                {
                    // The name comes from the group count before the add. For example, with 4
                    // groups registered the clone is named "04" and the count becomes 5.
                    tempChip.name = GenWindow.runtime.groupList.Count.ToString("D2");
                    GenWindow.runtime.groupList.Add(tempChip.GetComponent<GroupInspector>());                
                }
                else
                {
                    tempChip.name = chip.name;
                }

                Debug.Log(" local Pos = "+tempChip.localPosition);
              
                chipForMove.Add(tempChip);
                Transform tempSelect = Instantiate(selectedIco.transform) as Transform;                
                tempSelect.position = tempChip.position + new Vector3(0, 0, 1);
                selectIcoList.Add(tempSelect);
                // One entry is added per clone, so pasting three pieces adds three history
                // entries.
                AddToHistory(GameController.HistoryType.add);
            }
            isPaste = false;
        }
        #endregion

        #region Cancel and Redo
        // Undo and redo share the cursor historyIndex: entries [0, historyIndex) are applied, [historyIndex, Count) can be redone.
        // Z undoes entry historyIndex-1, X redoes entry historyIndex. Example: with 3 entries and historyIndex = 3, Z undoes entry
        // 2 and sets historyIndex to 2, then X redoes entry 2 and sets historyIndex back to 3.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Debug.Log("CTRL + Z");
            if (historyIndex != 0)
            {
                Repeal repeal = CancelsList[historyIndex - 1];
                RollBack(repeal);
                historyIndex--;
                Debug.Log(" Z = " + historyIndex);
            }
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            // With the cursor at the end, for example 3 entries and historyIndex 3, 4 > 3 holds
            // and nothing is redone. The return leaves Update, so mouse and arrow handling also
            // skip this frame.
            if (historyIndex + 1 > CancelsList.Count)
            {
                return;
            }
            Debug.Log("CTRL + X");
            Repeal repeal = CancelsList[historyIndex];
            Redo(repeal);
            historyIndex++;
        }

        // The Delete key only records a remove entry for the current selection; this branch
        // destroys nothing.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            AddToHistory(GameController.HistoryType.remove);
        }
        #endregion
        #region Mouse



        // Runs on every frame that the configured button is held. The first frame picks a piece,
        // and later frames drag the selection.
        if (Input.GetMouseButton((int)mouseButton))
        {
            mousePos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));

            if (!isMouseButtonDown)
            {
                curTouchPos = mousePos;

                delta = Vector2.zero;
                objectUnderTouch = getObjectUnderTouchByLayer(curTouchPos);

                if (objectUnderTouch != null)
                {
                    // Only pieces on layers 8, 0 or 14 become selectObject. A pick on any other
                    // layer leaves the previous selectObject in place.
                    if (objectUnderTouch.gameObject.layer == 8 || objectUnderTouch.gameObject.layer == 0 || objectUnderTouch.gameObject.layer == 14)
                    {
                        selectObject = objectUnderTouch.gameObject;
                    }
                }

                //один психопат блять при вертикальном положении 
                //выбора его мышкой воодичит  в космос 
                if (objectUnderTouch != null && objectUnderTouch.name == "athlete_Gem")
                {
                    // Kinematic bodies are not moved by physics, so the athlete stays where it is
                    // being placed.
                    objectUnderTouch.GetComponent<Rigidbody2D>().isKinematic = true;// чтоб понял откуда блять его бросить!
                }

                // Shift-press adds the piece and a marker to the selection instead of replacing
                // it. This happens only in cursor mode and never twice for the same piece, but
                // dragging is enabled either way.
                if (Input.GetKey(KeyCode.LeftShift) && objectUnderTouch != null)
                {
                    if (!chipForMove.Contains(objectUnderTouch) && isCursor)// для добавления нескольких обьектов без фигуры и группы
                    {
                        chipForMove.Add(objectUnderTouch);
                        Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
                        tempSelect.position = objectUnderTouch.position;
                        selectIcoList.Add(tempSelect);
                    }
                    canDrag = true;
                }
                else if (objectUnderTouch != null)
                {
                    // A plain press records the pressed piece's group, if any, and shows or hides
                    // the group button to match.
                    if (objectUnderTouch.parent.GetComponent<GroupInspector>() != null)//если нажал на чилда елсе на родителя
                    {
                        curentGroup = objectUnderTouch.parent;
                        btnSelectGroup.SetActive(true);
                    }
                    else
                    {
                        btnSelectGroup.SetActive(false);
                        curentGroup = null;
                    }

                    // The selection is replaced only when neither the piece nor its group is
                    // already selected. Pressing a piece inside a multi-selection therefore drags
                    // the whole selection.
                    if (!chipForMove.Contains(objectUnderTouch)&&!chipForMove.Contains(curentGroup) && isCursor)
                    {
                        UpdateView();
                    }
                    canDrag = true;


                    // Each plain press on a piece records a moving entry before any drag starts.
                    AddToHistory(GameController.HistoryType.moving);
                }

            }
            else if (curTouchPos != mousePos && canDrag)
            {

                if (isRotation)
                {
                    return;
                }

                // Without a grid, each piece and marker moves by the pointer's world movement. For
                // example, a move from (1, 1) to (1.2, 0.9) shifts everything by (0.2, -0.1). A
                // null piece ends Update before the markers move.
                if (GenWindow.sizeGrid == 0)
                {
                    delta = mousePos - curTouchPos;
                    for (int index = 0; index < chipForMove.Count; index++)
                    {
                        if (chipForMove[index] == null)
                        {
                            return;
                        }
                        chipForMove[index].Translate(delta, Space.World);

                    }
                    for (int index = 0; index < selectIcoList.Count; index++)
                    {
                        selectIcoList[index].Translate(delta, Space.World);
                    }
                    UpdateInputValue();
                }
                else
                {
                    // findPoint snaps the pointer to the grid, and Vector3.zero is taken to mean
                    // no point was found.
                    newPosition = GenWindow.runtime.gridH.findPoint(mousePos);
                    if(newPosition != Vector3.zero)
                    {
                        Vector2 childPos = Vector3.zero;

                        // For a selection that is not a group, the pressed piece and its marker
                        // move to the front of both lists at the same index. The pressed piece
                        // lands exactly on the grid point and the others keep their offsets. For
                        // example, the pressed piece at (1, 1, 1) snapped to (2, 1, 1) gives
                        // offset (1, 0, 0), so another piece at (3, 0, 1) goes to (4, 0, 1).
                        if (!chipForMove.Contains(curentGroup))// когда нажал не на группу
                        {
                           
                            int index = chipForMove.FindIndex(chip => chip == selectObject.transform);
                            Transform temp = chipForMove[index];
                            chipForMove.Remove(temp);
                            chipForMove.Insert(0,selectObject.transform);
                            temp = selectIcoList[index];
                            selectIcoList.Remove(temp);
                            selectIcoList.Insert(0, temp);

                            // z is forced to 1, the same depth OnPress gives newly spawned pieces.
                            newPosition +=new Vector3( 0,0,1);
                        
                            childPos = newPosition - chipForMove[0].transform.position;//дельта для детей 
                            chipForMove[0].transform.position = newPosition;
                            if (chipForMove.Count > 1)
                            {
                                for (int i = 1; i < chipForMove.Count; i++)
                                {
                                    chipForMove[i].transform.position += (Vector3)childPos;
                                }
                            }

                            if (!izGroupRotation)
                            {
                            }
                            else { izGroupRotation = false; }
                           
                            // The marker offset is measured from the first marker's own position,
                            // so markers that do not sit exactly on their piece, such as pasted
                            // ones at z + 1, keep their spacing.
                            childPos = newPosition - selectIcoList[0].transform.position;//дельта для иконок
                            selectIcoList[0].transform.position = newPosition;
                            if (selectIcoList.Count > 1)
                            {
                                for (int i = 1; i < selectIcoList.Count; i++)
                                {
                                    selectIcoList[i].transform.position += (Vector3)childPos;
                                }
                            }
                            
                            

                            
                            UpdateInputValue();
                            
                        }
                        else
                        {
                            // A selected group moves by its root to the snapped point at z 1.
                            // SelectGroup then rebuilds the markers around its members.
                            newPosition += new Vector3(0, 0, 1);
                            objectUnderTouch.parent.position = newPosition;
                            SelectGroup();
                            
                        }
                        
                    }
                }
            }
            // Updated on every held frame, so the next delta is measured from this frame rather
            // than from the press.
            isMouseButtonDown = true;
            curTouchPos = mousePos;
        }
        else if (isMouseButtonDown)
        {
            isMouseButtonDown = false;
            canDrag = false;
            DeleteLostObstracles();
        }
        // For example, three shift-selected pieces set isSelectAll. It is never cleared here, only
        // by the methods that rebuild the selection.
        if (isCursor && selectIcoList.Count > 2)
        {
            isSelectAll = true;
        }
        #endregion
        #region Move with keyboard
        // Arrow keys move the selection by one grid cell, or five cells while Left Shift is held,
        // and without a grid the cell is 0.01. For example, sizeGrid 0.5 with Shift and Left Arrow
        // gives an offset of (-2.5, 0, 0). A frame with no arrow press returns here.
        if (isCursor && objectUnderTouch != null && selectObject != null)
        {           
            float gridSize = GenWindow.sizeGrid;
            if (gridSize == 0)
            {
                gridSize = 0.01f;
            }           
            if (Input.GetKey(KeyCode.LeftShift))
            {
                shag = 5;
            }
            else
            {
                shag = 1;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                newPosition = new Vector3(-1 * gridSize * shag, 0, 0);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                newPosition = new Vector3(0, 1 * gridSize * shag, 0);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                newPosition = new Vector3(1 * gridSize * shag, 0, 0);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                newPosition = new Vector3(0, -1 * gridSize * shag, 0);
            }            
            else { return; }
           
            if (newPosition != Vector3.zero)
            {
                // The entry is recorded before the move, once per key press.
                AddToHistory(GameController.HistoryType.moving);
                for (int index = 0; index < chipForMove.Count; index++)
                {
                    if (chipForMove[index] == null)
                    {
                        return;
                    }
                    // The offset is added to localPosition, so it is applied in each piece's
                    // parent space.
                    chipForMove[index].transform.localPosition += newPosition;
                }
                for (int index = 0; index < selectIcoList.Count; index++)
                {
                    selectIcoList[index].transform.localPosition += newPosition;
                }
                UpdateInputValue();
                newPosition = Vector3.zero;
            }
            DeleteLostObstracles();

        }
        #endregion
    }
    /// <summary>
    /// Makes mirrored copies of the selection across the vertical axis x = 0: x is negated and the
    /// z angle becomes 180 minus the original. For example, a piece at (2, 1) at 30° gives a copy
    /// at (-2, 1) at 150°. Group members are copied one by one as loose pieces. The originals, the
    /// selection and the history are left unchanged.
    /// </summary>
    public void MirrorBtnClick()
    {
        Transform tempChip = null;

        for (int i = 0; i < chipForMove.Count; i++)
        {
            if (chipForMove[i].GetComponent<GroupInspector>() != null)
            {
                for (int j = 0; j < chipForMove[i].childCount; j++)
                {
                    Transform childTransform = chipForMove[i].GetChild(j);
                    tempChip = Instantiate(childTransform) as Transform;
                    tempChip.name = childTransform.name;
                    tempChip.parent = this.obstaclesParent;
                    // Assigning a Vector2 to position sets z to 0.
                    tempChip.position = new Vector2(childTransform.position.x * -1, childTransform.position.y);
                    // The rotation is set as localRotation under obstaclesParent, but computed
                    // from the original's world angle.
                    tempChip.localRotation = Quaternion.Euler(0, 0, 180 - childTransform.rotation.eulerAngles.z);
                }
            }
            else
            {
                tempChip = Instantiate(chipForMove[i]) as Transform;
                tempChip.name = chipForMove[i].name;
                tempChip.parent = this.obstaclesParent;
                tempChip.position = new Vector2(chipForMove[i].position.x * -1, chipForMove[i].position.y);
                tempChip.localRotation = Quaternion.Euler(0, 0, 180 - chipForMove[i].rotation.eulerAngles.z);
            }
        }

    }

    /// <summary>
    /// Records the name, world position and Euler rotation of each selected transform that has
    /// BaseObstacles, under the text in nameFigure. An empty selection does nothing. An existing
    /// name stores nothing and replays the warning tween.
    /// </summary>
    public void SaveFigure()
    {
        if (chipForMove.Count > 0)
        {
            List<chipSetting> chipSettingList = new List<chipSetting>();
            for (int i = 0; i < chipForMove.Count; i++)
            {
                if (chipForMove[i].GetComponent<BaseObstacles>() != null)
                {

                    chipSetting settingNewFigure = new chipSetting();
                    settingNewFigure.nameChip = chipForMove[i].name;
                    settingNewFigure.posChip = chipForMove[i].position;
                    settingNewFigure.rotationChip = chipForMove[i].rotation.eulerAngles;

                    chipSettingList.Add(settingNewFigure);
                }
            }

            if (!GenWindow.runtime.figureDic.ContainsKey(nameFigure.value))
            {
                GenWindow.runtime.figureDic.Add(nameFigure.value, chipSettingList);
            }
            else
            {
                hasFigureLable.enabled = true;
                hasFigureLable.ResetToBeginning();
            }
        }

    }

    /// <summary>
    /// A new group is named by the current group count ("D2", e.g. "03"), added to the runtime
    /// list, and placed at the centre of the selected chips.
    /// </summary>
    public void CreateGroup()
    {
        // An empty selection creates no group. The selected chips are re-parented, but chipForMove
        // still holds them and not the new group.
        if (chipForMove.Count > 0)
        {
            GameObject groupGameObject = new GameObject(GenWindow.runtime.groupList.Count.ToString("D2"));
            groupGameObject.transform.parent = GenWindow.runtime.obstaklesParent;
            groupGameObject.transform.localScale = Vector3.one;
            groupGameObject.transform.position = Vector3.zero;

            GroupInspector groupInspector = groupGameObject.AddComponent<GroupInspector>();
            groupInspector.name = groupGameObject.name;

            GenWindow.runtime.groupList.Add(groupInspector);//add in list of groups

            Vector3 clusterCenter = Vector3.zero;
            foreach (var chip in chipForMove)
            {
                // The sum uses local positions in the new group's space, so the mean computed
                // below is a group-local offset.
                chip.parent = groupGameObject.transform;
                clusterCenter += chip.localPosition; //Складываю координаты
            }
            // Each chip is then shifted by the mean, which centres the cluster on the group
            // origin, and the group is moved by the same mean, so no chip moves on the field.
            // Example: chips at (1, 0) and (3, 2) give centre (2, 1), new locals (-1, -1) and
            // (1, 1), and the group at (2, 1).
            clusterCenter /= chipForMove.Count; //Делю на количество членов кластера

            foreach (var chip in chipForMove)
            {
                chip.localPosition -= clusterCenter;
            }
            groupGameObject.transform.localPosition += clusterCenter;
        }       
    }

    /// <summary>
    /// Destroys the markers and the selected objects immediately, without a history entry. A
    /// selected focused group is first unregistered through RemoveGroup.
    /// </summary>
    public void DeleteChip()
    {
        for (int index = 0; index < selectIcoList.Count; index++)
        {
            Destroy(selectIcoList[index].gameObject);
            isSelectAll = false;
        }
        selectIcoList.Clear();

        if (chipForMove.Contains(curentGroup))
        {
            GenWindow.runtime.RemoveGroup(curentGroup.GetComponent<GroupInspector>());
        }
        for (int index = 0; index < chipForMove.Count; index++)
        {
            Destroy(chipForMove[index].gameObject);
            
        }
        chipForMove.Clear();
    }

    /// <summary>
    /// Destroys only the RotateCharacter components, not their objects. The check on
    /// rotateCharacter is enough because every add also sets that field.
    /// </summary>
    private void removeRotateCharacte()
    {
        if (rotateCharacter != null)
        {
            //для выключения и удаления начала
            rotateCharacter = null;
            foreach (RotateCharacter components in rotateList)
            {
                Destroy(components);
            }
            rotateList.Clear();

            isSelectAll = false;
        }
    }

    /// <summary>
    /// Runs after Update, so the line shows the path as edited this frame. Both ends are drawn at z
    /// 0.5.
    /// </summary>
    void LateUpdate()
    {
        if (curMovingObject != null)
        {
            if (!linerender.gameObject.activeSelf)
            {
                linerender.gameObject.SetActive(true);
            }
            linerender.SetPosition(0, new Vector3(curMovingObject.startPos.x, curMovingObject.startPos.y, 0.5f));
            linerender.SetPosition(1, new Vector3(curMovingObject.endPos.x, curMovingObject.endPos.y, 0.5f));
        }
        else
        {
            linerender.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A zero-direction raycast returns the collider lying under the point. The rules below run in
    /// order and a later match overrides an earlier one. For example, a hit named "mainElement"
    /// that also has BaseObstacles returns the hit itself, not its parent. A hit that matches no
    /// rule gives null.
    /// </summary>
    private Transform getObjectUnderTouchByLayer(Vector2 touchPos)
    {
        Transform objectUnderTouch=null;
        RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector2.zero);

        if (rayHit.transform != null)
        {
            BaseObstacles baseObstacles=rayHit.transform.GetComponent<BaseObstacles>();
            BaseAntiBosts baseAntiBosts = rayHit.transform.GetComponent<BaseAntiBosts>();
            if (rayHit.transform.name.Contains("mainElement"))
                objectUnderTouch = rayHit.transform.parent;
            if (rayHit.transform.name.Contains("secondElement"))
                objectUnderTouch = rayHit.transform;

            if ((baseObstacles != null && !baseObstacles.transform.name.Contains("core")) ||
             rayHit.transform.GetComponent<Bosts>() != null ||
             baseAntiBosts != null ||
             rayHit.transform.name.Contains("exit"))
            {
                objectUnderTouch = rayHit.transform;
            }
        }
        return objectUnderTouch;
    }

    /// <summary>
    /// Shows the focused object's position to 2 decimals and its z angle to 3. For example, x
    /// 1.23456 shows "1.23". It reads selectObject, so a piece must have been picked or spawned.
    /// </summary>
    public void UpdateInputValue()
    {
        if (selectIcoList.Count != 0 && chipForMove.Contains(curentGroup))
        {
            objectForNewPos = selectObject.transform.parent;
        }
        else
        {
            objectForNewPos = selectObject.transform;
        }
        posX.value = Math.Round(objectForNewPos.position.x, 2).ToString();
        posY.value = Math.Round(objectForNewPos.position.y, 2).ToString();
        rotationZ.value = Math.Round(objectForNewPos.rotation.eulerAngles.z, 3).ToString();
    }

    /// <summary>
    /// Handles press and release of palette buttons. UICamera.currentTouch.current gives the
    /// pressed button's name, which selects the prefab. hasRotation and scale start at false and 1
    /// and are changed only by the cases below.
    /// </summary>
    private void OnPress(bool pressed)
    {
        if (GenWindow.isPlayMode)
        {
            return;
        }
        bool hasRotation = false;
        float scale = 1;
        if (pressed)
        {
            switch (UICamera.currentTouch.current.name)
            {
                case "btnAlarmOf":
                    instantiateChip = alarmOf;
                    break;
                case "btnAlarmOn":
                    instantiateChip = alarmOn;
                    break;
                case "btnAthlet":
                    instantiateChip = athlete_Gem;
                    break;
                case "btnGreen":
                    instantiateChip = green_Gem;
                    break;
                case "btnSimple":
                    instantiateChip = simple1_Gem;
                    break;
                case "btnSimple2":
                    instantiateChip = simple2_Gem;
                    break;
                case "btnSpring":
                    instantiateChip = spring_Gem;
                    break;
                case "btnTriple":
                    instantiateChip = triple_Gem;
                    break;
                case "btnWall":
                    instantiateChip = wall_Gem;
                    break;
                case "btnWallTiled":
                    instantiateChip = wall_Gem_tiled;
                    break;
                case "btnStone":
                    instantiateChip = stone_Gem;
                    break;
                case "btnTens":
                    instantiateChip = ten_Gem;
                    break;
                case "btnCanon":
                    instantiateChip = cannon_Gem;
                    break;
                case "btn_chain":
                    instantiateChip = chain_gem;
                    break;
                case "btnWind":
                    instantiateChip = wind;
                    break;
                case "btnWallL":
                    instantiateChip = wall_Gem;
                    hasRotation = true;
                    break;
                case "btnWingsL":
                    instantiateChip = wings1L_Gem;
                    hasRotation = false;
                    break;
                case "btnWingsR":
                    instantiateChip = wings1_Gem;
                    hasRotation = false;
                    break;
                case "btnWings2L":
                    instantiateChip = wings2_Gem;
                    hasRotation = true;
                    break;
                case "btnWings2R":
                    instantiateChip = wings2_Gem;
                    hasRotation = false;
                    break;
                case "btnHeadColumn":
                    instantiateChip = columnHead_Gem;
                    break;
                case "btnWallBendL":
                    instantiateChip = wall_bendL_Gem;
                    hasRotation = true;
                    break;
                case "btnWallButt":
                    instantiateChip = wall_Butt_Gem;
                    hasRotation = true;
                    break;
                case "btnWallH":
                    instantiateChip = wall_Head_Gem;
                    hasRotation = true;
                    break;
                case "btnWallBigRoundL":
                    instantiateChip = wall_big_roundL_Gem;
                    hasRotation = true;
                    break;
                case "btnWallMidleRoundL":
                    instantiateChip = wall_Gem;
                    hasRotation = true;
                    break;
                case "btnWallSmallL":
                    instantiateChip = wall_smallL_Gem;
                    hasRotation = true;
                    break;
                case "btnCircleMidle":
                    instantiateChip = circlesMidle;
                    hasRotation = true;
                    break;
                case "btnCircleSmall":
                    instantiateChip = circlesSmall;
                    hasRotation = true;
                    break;
                case "btnSmallSquirel":
                    instantiateChip = squirelsmall;
                    hasRotation = true;
                    break;
                case "btnBigSquirel":
                    instantiateChip = squirelBig;
                    hasRotation = true;
                    break;
                case "btnSpike":
                    instantiateChip = spike_Gem;
                    hasRotation = true;
                    break;
                case "btnDouble":
                    instantiateChip = double_boost;
                    hasRotation = true;
                    break;
                case "btnIncrease":
                    instantiateChip = large_boost;
                    hasRotation = true;
                    break;
                case "btnDecrease":
                    instantiateChip = less_boost;
                    hasRotation = true;
                    break;
                case "btnScoreIncrease":
                    instantiateChip = score_boost;
                    hasRotation = true;
                    break;
                case "btnFireball":
                    instantiateChip = fire_boost;
                    hasRotation = true;
                    break;
                case "btnOpenBacket":
                    instantiateChip = cap_boost;
                    hasRotation = true;
                    break;
                case "btnLongColumn":
                    instantiateChip = columnLong_Gem;
                    hasRotation = true;
                    break;
                case "btnRound1Column":
                    instantiateChip = columnRound1_Gem;
                    hasRotation = true;
                    break;
                case "btnRound2Column":
                    instantiateChip = columnRound2_Gem;
                    hasRotation = true;
                    break;
                case "btnShortColumn":
                    instantiateChip = columnShort_Gem;
                    hasRotation = true;
                    break;
                case "btnMdColimnCircle":
                    instantiateChip = circlesMdColumn;
                    hasRotation = true;
                    break;
                case "btnSmColimnCircle":
                    instantiateChip = circlesSmColumn;
                    hasRotation = true;
                    break;
                case "btnPetrefecation":
                    instantiateChip = petrefecation;
                    hasRotation = true;
                    break;
                case "btnSucer":
                    instantiateChip = suckerGem;
                    hasRotation = true;
                    break;
                case "btnBlackHole":
                    instantiateChip = blackHole;
                    hasRotation = true;
                    break;
                case "btnLizun":
                    instantiateChip = lizunGem;
                    hasRotation = true;
                    break;
                case "btnPortal":
                    instantiateChip = portal;
                    hasRotation = true;
                    break;
                case "btnSoapGem1":
                    instantiateChip = soapgem;
                    scale = 1;
                    hasRotation = true;
                    break;
                case "btnSoapGem2":
                    instantiateChip = soapgem;
                    scale = 2;
                    hasRotation = true;
                    break;
                case "btnSoapGem3":
                    instantiateChip = soapgem;
                    scale = 3;
                    hasRotation = true;
                    break;
            }
            // Pieces are spawned only in cursor mode; in rotation mode a palette press does
            // nothing.
            if (instantiateChip != null && isCursor)
            {
                curentChipForMove = Instantiate(instantiateChip) as Transform;

                if (instantiateChip == athlete_Gem)
                {
                    curentChipForMove.GetComponent<Rigidbody2D>().isKinematic = true;
                }
                curentChipForMove.parent = this.obstaclesParent;//the child of an object - group
                // Of all the cases, only btnWings2L uses a wings prefab with hasRotation set, so
                // it alone spawns turned 180°.
                if (instantiateChip == wings1_Gem || instantiateChip == wings2_Gem)//for create rotation Gem
                {
                    if (hasRotation)
                    {
                        curentChipForMove.transform.Rotate(new Vector3(0, 0, 180));
                    }
                }
                // btnWallL and btnWallMidleRoundL both spawn wall_Gem turned 90°, and btnWall
                // spawns it unturned. For every other prefab, hasRotation has no effect.
                if (instantiateChip == wall_Gem && hasRotation)//for create rotation Gem
                {
                    curentChipForMove.transform.Rotate(new Vector3(0, 0, 90));
                }
                // Soap buttons 1, 2 and 3 share one prefab and differ only by this scale.
                if (instantiateChip == soapgem)
                {
                    curentChipForMove.GetComponent<SoapGem>().scale = scale;
                }
                // A group prefab is registered under the next two-digit number, and DoubleClick
                // goes onto every transform in its hierarchy, the root included.
                if (curentChipForMove.GetComponent<GroupInspector>() != null)
                {
                    curentChipForMove.name = GenWindow.runtime.groupList.Count.ToString("D2");
                    GenWindow.runtime.groupList.Add(curentChipForMove.GetComponent<GroupInspector>());

                    Transform[] childTransfor = curentChipForMove.GetComponentsInChildren<Transform>();
                    foreach (Transform component in childTransfor)
                    {
                        component.gameObject.AddComponent<DoubleClick>();

                    }
                    doubleClick = true;
                }
                else// only for chip
                {
                    curentChipForMove.gameObject.AddComponent<DoubleClick>();
                    curentChipForMove.name = instantiateChip.name;
                }

                // Runs a whole extra input pass before the new piece becomes the selection below.
                // While the button is held, that pass also refreshes mousePos, which is used next.
                Update();//for activ rotation in first frame
                curentChipForMove.position = new Vector3(mousePos.x, mousePos.y, 1);

                // The new piece replaces the selection, gets a single marker, and becomes both
                // objectUnderTouch and selectObject. With canDrag set, the held press drags it
                // straight away.
                Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
                tempSelect.position = curentChipForMove.position;
                for (int index = 0; index < selectIcoList.Count; index++)
                {
                    Destroy(selectIcoList[index].gameObject);
                }
                selectIcoList.Clear();
                isSelectAll = false;
                selectIcoList.Add(tempSelect);
                chipForMove.Clear();
                chipForMove.Add(curentChipForMove);

                objectUnderTouch = curentChipForMove;
                selectObject = objectUnderTouch.gameObject;

                canDrag = true;

                CheckMovingObject();

                AddToHistory(GameController.HistoryType.add);
            }
        }
        else
        {
            instantiateChip = null;
        }
    }

    /// <summary>
    /// Applies a submitted X, Y or R field, chosen by the name of the submitting input, to the
    /// selected group's root or to the focused piece. Empty text is ignored, and float.Parse throws
    /// on text that is not a number.
    /// </summary>
    public void SubmitValue()
    {
        if (GenWindow.isPlayMode)
        {
            return;
        }
        if (curentChipForMove == null || string.IsNullOrEmpty(UIInput.current.value))
        {
            return;
        }
        if (chipForMove.Contains(curentGroup))
        {
            objectForNewPos = selectObject.transform.parent;
        }
        else
        {
            objectForNewPos = curentChipForMove;
        }
        switch (UIInput.current.name)
        {
            case "X":

                objectForNewPos.position = new Vector3(float.Parse(posX.value), objectForNewPos.position.y, objectForNewPos.position.z);
                // UpdateView reselects selectObject alone. SelectGroup below then rebuilds the
                // group selection when a group is focused.
                UpdateView();
                break;

            case "Y":
                objectForNewPos.position = new Vector3(objectForNewPos.position.x, float.Parse(posY.value), objectForNewPos.position.z);
                UpdateView();
                break;
            case "R":
                // The whole rotation is replaced by a z-only rotation.
                objectForNewPos.rotation = Quaternion.Euler(0, 0, float.Parse(rotationZ.value));
                break;
        }
        SelectGroup();
        
        DeleteLostObstracles();
    }

    /// <summary>
    /// Only levels 16 and up show moving-object controls. For example, at level 15 the method
    /// returns and the panels stay as they were.
    /// </summary>
    private void CheckMovingObject()
    {
        if (GenWindow.levelNum < 16)
        {
            return;
        }
        if (curentChipForMove != null)
        {
            this.curMovingObject = curentChipForMove.GetComponent<MovingObject>();
            if (curMovingObject == null)
            {
                this.btnAddMovingObject.SetActive(true);
                this.parentMoveSeting.SetActive(false);
            }
            else
            {
                btnAddMovingObject.SetActive(false);
                parentMoveSeting.SetActive(true);
                moveSpeedInput.value = curMovingObject.moveSpeed.ToString();
            }
        }
    }

    /// <summary>
    /// Tags each selected piece's DoubleClick with lastRandomGroup, then increments it once per
    /// call. For groups, only the direct children are tagged. For example, the first call tags -1
    /// and the next tags 0.
    /// </summary>
    public void SetRandomGroup()
    {
        foreach (Transform chip in chipForMove)
        {
            DoubleClick doubleClick = null;
            if (chip.GetComponent<GroupInspector>() != null)
            {
                for (int index = 0; index < chip.childCount; index++)
                {
                    doubleClick = chip.GetChild(index).GetComponent<DoubleClick>();
                    if (doubleClick != null)
                    {
                        doubleClick.randomGroup = lastRandomGroup;
                    }
                }
            }
            else
            {
                doubleClick = chip.GetComponent<DoubleClick>();
                if (doubleClick != null)
                {
                    doubleClick.randomGroup = lastRandomGroup;
                }
            }
        }
        lastRandomGroup++;
    }


    public void OnOfMoving()
    {
        GameController.canMoving = UIToggle.current.value;
    }

    /// <summary>
    /// Works only with exactly one selected piece. The start is its current world position, and
    /// endPos is left as MovingObject sets it.
    /// </summary>
    public void AddMovingObject()
    {
        if (chipForMove.Count != 1)
        {
            return;
        }
        Vector3 pos = curentChipForMove.position;
        curMovingObject = curentChipForMove.gameObject.AddComponent<MovingObject>();
        curMovingObject.startPos = pos;

        btnAddMovingObject.SetActive(false);
        parentMoveSeting.SetActive(true);
        moveSpeedInput.value = curMovingObject.moveSpeed.ToString();
    }

    /// <summary>
    /// Once Unity destroys the component, curMovingObject compares equal to null and LateUpdate
    /// hides the line.
    /// </summary>
    public void RemoveMovingObject()
    {
        Destroy(curMovingObject);
        btnAddMovingObject.SetActive(true);
        parentMoveSeting.SetActive(false);
    }

    /// <summary>
    /// Move the piece first, then call this or SetEndPoint to record its current local position.
    /// </summary>
    public void SetStartPoint()
    {
        curMovingObject.startPos = curMovingObject.transform.localPosition;
    }

    public void SetEndPoint()
    {
        curMovingObject.endPos = curMovingObject.transform.localPosition;
    }

    /// <summary>
    /// Bound to moveSpeedInput in Start. Empty text is ignored.
    /// </summary>
    public void SetSpeed()
    {
        if (string.IsNullOrEmpty(UIInput.current.value))
        {
            return;
        }
        curMovingObject.moveSpeed = float.Parse(UIInput.current.value);
    }

    /// <summary>
    /// Highlights the focused group, and does nothing without one. If any markers exist, the
    /// selection first becomes the group root alone. With no markers, chipForMove is left as it is.
    /// </summary>
    public void SelectGroup()
    {
        if (curentGroup == null)
        {
            return;
        }
        if (selectIcoList.Count != 0||rotationIcoList.Count!=0)
        {
            for (int index = 0; index < selectIcoList.Count; index++)
            {
                Destroy(selectIcoList[index].gameObject);
            }
            selectIcoList.Clear();
            for (int index = 0; index < rotationIcoList.Count; index++)
            {
                Destroy(rotationIcoList[index].gameObject);
            }
            rotationIcoList.Clear();
            chipForMove.Clear();
            chipForMove.Add(curentGroup);
            curentChipForMove = curentGroup;
        }

       
        if (isCursor)
        {
            // Cursor mode places one marker on each chip returned by GetAllChip and marks the
            // group as fully selected.
            List<BaseObstacles> tempList = curentGroup.GetComponent<GroupInspector>().GetAllChip();
            for (int index = 0; index < tempList.Count; index++)
            {
                Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
                tempSelect.position = tempList[index].transform.position;
                selectIcoList.Add(tempSelect);
            }
            isSelectAll = true;
        }
        else if (isRotation)
        {
            // Rotation mode places one marker at the group's origin, parented to the group so it
            // turns with it.
            Transform tempSelect = Instantiate(rotationIco.transform) as Transform;
            tempSelect.parent = objectUnderTouch.parent;
            tempSelect.transform.localRotation = new Quaternion(0, 0, 0, 0);
            tempSelect.transform.localPosition = new Vector3(0, 0, 0);
            rotationIcoList.Add(tempSelect);
        }
        CheckMovingObject();
    }

    /// <summary>
    /// Clears all markers and rebuilds them for selectObject according to the mode. A group is used
    /// only while isSelectAll holds; otherwise the piece alone is marked. The rotation marker sits
    /// at the piece's origin at half scale.
    /// </summary>
    public void UpdateSelectIcons()
    {
        for (int i = 0; i < rotationIcoList.Count; i++)
        {
            Destroy(rotationIcoList[i].gameObject);
        }
        rotationIcoList.Clear();
        for (int index = 0; index < selectIcoList.Count; index++)
        {
            Destroy(selectIcoList[index].gameObject);
        }
        selectIcoList.Clear();
        if (selectObject != null)
        {
            objectUnderTouch = selectObject.transform;

            if (isCursor && objectUnderTouch.parent.GetComponent<GroupInspector>() != null && isSelectAll)
            {
                SelectGroup();
                Debug.Log(" UpdateSelect 1");
            }
            else if (isCursor)
            {
                Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
                tempSelect.position = objectUnderTouch.transform.position;
                selectIcoList.Add(tempSelect);
                Debug.Log(" UpdateSelect 1_1");

            }
            else if (isRotation && objectUnderTouch.parent.GetComponent<GroupInspector>() != null && isSelectAll)
            {
                SelectGroup();
                Debug.Log(" UpdateSelect 2");
            }
            else if (isRotation)
            {
                Transform tempSelect = Instantiate(rotationIco.transform) as Transform;
                tempSelect.parent = objectUnderTouch;
                tempSelect.localPosition = Vector3.zero;
                tempSelect.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                rotationIcoList.Add(tempSelect);
            }
        }
    }

    /// <summary>
    /// Drops from the selection, without destroying, each piece outside x in [-5, 5] or y in [-3.8,
    /// 3.8], and records a remove entry first. For example, pieces at x 4.9 and 5.2 leave only the
    /// first selected.
    /// </summary>
    private void DeleteLostObstracles()
    {
        for (int index = 0; index < chipForMove.Count; index++)
        {
            if (chipForMove[index] == null)
            {
                continue;
            }
            if (chipForMove[index].position.x > 5 || chipForMove[index].position.x < -5 || chipForMove[index].position.y > 3.8f || chipForMove[index].position.y < -3.8f)
            {
                AddToHistory(GameController.HistoryType.remove);
                chipForMove.RemoveAt(index);
                // Stepping back keeps the element that slid into this index from being skipped.
                index--;
            }
        }
    }

    /// <summary>
    /// Makes selectObject the only selected piece with one marker and focuses it for the input
    /// fields and MovingObject panels. It needs selectObject set.
    /// </summary>
    private void UpdateView()
    {
        chipForMove.Clear();
        chipForMove.Add(selectObject.transform);
        for (int index = 0; index < selectIcoList.Count; index++)
        {
            Destroy(selectIcoList[index].gameObject);
        }
        selectIcoList.Clear();
        isSelectAll = false;
        Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
        tempSelect.position = selectObject.transform.position;
        selectIcoList.Add(tempSelect);
        curentChipForMove = selectObject.transform;
        UpdateInputValue();
        CheckMovingObject();
    }

    #region History
    /// <summary>
    /// Any new entry made after an undo discards the redo tail first, so historyIndex always equals Count
    /// after adding. Example: with 5 entries and historyIndex = 2, entries 2 to 4 are removed before the new
    /// one becomes entry 2.
    /// </summary>
    private void AddToHistory(GameController.HistoryType type)//History input
    {

        if (CancelsList.Count > 0 && historyIndex != CancelsList.Count)
        {
            for (int i = CancelsList.Count, j = historyIndex; j < i; j++)
            {
                CancelsList.RemoveAt(historyIndex);
            }
            historyIndex = CancelsList.Count;
        }
        if (historyIndex == 0)
        {
            CancelsList.Clear();
        }
        // The new entry is configured from the current selection and the change type.
        Repeal repeal = new Repeal();
        repeal.Config(chipForMove, type);
        CancelsList.Add(repeal);
        historyIndex++;
    }


    /// <summary>
    /// Both are called before historyIndex changes, so CreateIcons reads the entry just applied. Undo reads
    /// index historyIndex-1 and redo reads index historyIndex.
    /// </summary>
    private void RollBack(Repeal repeal)
    {       
        repeal.Canceled();        
        CreateIcons(false);
    }

    private void Redo(Repeal repeal)
    {
        repeal.Redo();
        CreateIcons(true);
    }

    /// <summary>
    /// Destroys everything in the trash and empties the history, and puts the cursor historyIndex back to 0.
    /// </summary>
    public void ClearTrash()
    {
        foreach (Transform chip in trashcan)
        {
            if (chip != null)
            {
                Destroy(chip.gameObject);
            }                       
        }     
        trashcan.Clear();
        CancelsList.Clear();
        historyIndex = 0;
    }

    /// <summary>
    /// Reselects the pieces of the entry just undone or redone. For example, undo with historyIndex
    /// 3 reads entry 2, and redo with historyIndex 2 reads entry 2 through indexZ 3. A redo from
    /// historyIndex 0 returns early and leaves the markers unchanged.
    /// </summary>
    private void CreateIcons(bool isRedo)
    {
        if (historyIndex == 0)
        {
            return;
        }
        int indexZ = historyIndex;
        if (isRedo)
        {
            indexZ += 1;
        }
        chipForMove = CancelsList[indexZ - 1].listTransform;
        for (int index = 0; index < selectIcoList.Count; index++)
        {
            Destroy(selectIcoList[index].gameObject);
        }
        selectIcoList.Clear();

        for (int index = 0; index < chipForMove.Count; index++)
        {
            Transform tempSelect = Instantiate(selectedIco.transform) as Transform;
            tempSelect.position = chipForMove[index].transform.position;
            selectIcoList.Add(tempSelect);
        }

    }
    #endregion

    /// <summary>
    /// Values match Unity's mouse button indices for Input.GetMouseButton.
    /// </summary>
    public enum MouseButtons
    {
        left = 0,
        right = 1,
        middle = 2,
    }

}
