/*
 * Builds and runs one level of a ball-launching game and decides when it is won or lost. Awake
 * picks the level number, loads the background and level settings, spawns groups, obstacle chips,
 * boosts and fruit under one parent, shuffles chips within random groups and counts obstacles by
 * collect type. Start sets up the UI collect blocks, urns, enemy health and the boosts the player
 * brought. During play, other components report hits, fruit, urns and enemy death through the
 * public methods, which clear the level's mission flags. CheckLevelTask, CanEndMision and a
 * coroutine chain that fires the leftover balls along an arc end the level using those flags, the
 * first star score and the balls left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
  
public class GameController : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other components reach the live controller through
	/// it, and so does IncreaseHitObstaclCount.
	/// </summary>
	public static GameController runtime;
    /// <summary>
    /// Starts true. Start clears it on levels with a fruit, chip, cap or enemy mission.
    /// ContinueLevel sets it back, which makes CanEndMision return false, so a continued level
    /// plays its balls out.
    /// </summary>
    private bool itScoreMission = true;

    #region public_perametrs
    [HideInInspector]
    public Transform enemy;
    /// <summary>
    /// Replaced in Awake by the loaded settings. Its mission flags are then cleared during play as
    /// goals are met, so it holds live progress as well as configuration.
    /// </summary>
    [HideInInspector]        public LevelSettings levelSetting;
    /// <summary>
    /// Start uses each urn's index i for capHasTop and capScores too, so both arrays must be at
    /// least as long as this one.
    /// </summary>
    public Urn[] urns;
    /// <summary>
    /// Numbers above 10000 pack a set index in the ten-thousands: 20005 is entry 5 of set 2, which
    /// picks background BG_1.
    /// </summary>
    public int levelForPlay;
    #endregion

    #region private_parametrs
    [SerializeField]
    private Transform obstaklesParent;
    [SerializeField]
    private Material bgMaterial;
    [SerializeField]
    private GameObject fireworks;        [SerializeField]
    private Transform deadBulletTransform;        [SerializeField]
    private GameObject roofGo;
    /// <summary>
    /// randomDic maps a random-group id to that group's chips. positionForRandom is the scratch
    /// pool used to shuffle their positions.
    /// </summary>
    private Dictionary<int, List<Transform>> randomDic = new Dictionary<int, List<Transform>>();        private List<Vector3> positionForRandom = new List<Vector3>();
    private int collectFruitCount;

    [SerializeField]
    private EnergyWave energyWave;
    [SerializeField]
    private GameObject evilMan;

    /// <summary>
    /// One slot per CollectItemType value. It is allocated only on chip-collect levels, and
    /// IncreaseHitObstaclCount reads it only then.
    /// </summary>
    private int[] countCollectedItem;
    /// <summary>
    /// countAllBaseObstakles holds the obstacles left of each collect type. fruitPositionList holds
    /// candidate fruit spots taken from athlete_Gem entries.
    /// </summary>
    private int[] countAllBaseObstakles;        private int urnHitCount;        private List<Vector3> fruitPositionList;
    /// <summary>
    /// checkOnceWaitFruit is set by WaitFruit and cleared by ContinueLevel; while set, fruit is not
    /// counted and CheckLevelTask does not wait again. launcherDegreeStep is the angle between
    /// balls in the final sequence.
    /// </summary>
    private bool checkOnceWaitFruit;        private float launcherDegreeStep;
    /// <summary>
    /// ballNum indexes the next ball of the final sequence. flaingBall counts final balls still in
    /// flight, and DeadBulletAnimEnd waits for it to reach zero.
    /// </summary>
    private int ballNum;        private int flaingBall;
    #endregion

    public enum HistoryType  {add, moving, remove}
    /// <summary>
    /// False while Awake builds the level and whenever the level ends or waits; shared with other
    /// components as a global pause of movement.
    /// </summary>
    public static bool canMoving = true;
	/// <summary>
	/// Static, so it outlives the scene; Start resets it for each level. Once it is set,
	/// SpaunAntiBost spawns nothing more.
	/// </summary>
	public static bool antiBoostUsed = false;
		
    public enum EnemyType {spider,
        scorpion, croc, shark}

    /// <summary>
    /// Because none is -1, the gems take 0 to 9 and serve as array indices. Arrays sized with
    /// GetNames also count none, so they get 11 slots.
    /// </summary>
    public enum CollectItemType { none = -1, green_Gem, athlete_Gem, triple_Gem, simple1_Gem, column_Gem, wings1_Gem, ten_Gem, cannon_Gem, wings2_Gem, simple2_Gem}

	void Awake(){

        // Frees assets left loaded by the previous scene before this level's prefabs and textures
        // are loaded.
        Resources.UnloadUnusedAssets();
		runtime = this;
        roofGo.SetActive(false);
		levelSetting = new LevelSettings ();
        // Outside play mode the component disables itself before any building. A disabled
        // component gets no Start, so nothing below runs.
        if (!GenWindow.isPlayMode)
        {
            this.enabled = false;
            return;
        }        if (GlobalDataKeeper.runtime != null)
        {
            // When both sources exist, the GenWindow number assigned next overrides this one.
            this.levelForPlay = GlobalDataKeeper.curLevel;
        }
        if (GenWindow.runtime != null)
        {
            this.levelForPlay = GenWindow.levelNum;
        }             
        // Every 15 levels share a background: levels 1–15 give index 0 and level 16 gives 1.
        // Packed numbers use the set instead: 20005 gives 20005/10000 - 1 = 1.
        int bgIndex = Mathf.FloorToInt((levelForPlay - 1) / 15f);
        if (levelForPlay > 10000)
        {
            bgIndex = levelForPlay / 10000 - 1;
        }
        // If the texture is missing, the error is only logged and the material keeps whatever
        // texture it had.
        UnityEngine.Object backGround = Resources.Load("LevelBackground/BG_" + bgIndex);
        if (backGround != null)
        {            this.bgMaterial.mainTexture = backGround as Texture;        } else Debug.LogError("Error To load BG_" + bgIndex);
        //Here load LevelSetting
        if (GlobalDataKeeper.runtime != null)
        {            levelSetting = GlobalDataKeeper.GetLevelByName("level_" + levelForPlay);
            // Packed numbers are logged as "B_set_entry": 20005 gives set floor(2.0005) = 2 and
            // entry 20005 - 20000 = 5, so the id is "B_2_5".
            if (levelForPlay > 10000)
            {                string levelId = "B_" + Mathf.FloorToInt(levelForPlay*0.0001f) + "_" + ( levelForPlay - (10000 * Mathf.FloorToInt(levelForPlay*0.0001f)));                Kontagent.LogEvent(Kontagent.Subtype.st_level_begin, levelId);            }
            else
            Kontagent.LogEvent(Kontagent.Subtype.st_level_begin, levelForPlay.ToString());        }
        else
        {
            // Without the data keeper, settings come from SaveAndLoad by level number; the fruit
            // candidate list is created for either path.
            levelSetting = SaveAndLoad.LoadLevel(levelForPlay);        }        fruitPositionList = new List<Vector3>();
        // Movement stays off while the level is built and is turned back on once the obstacle
        // count is done.
        canMoving = false;
        // With null settings, all construction is skipped; only the obstacle count runs, over
        // whatever children the parent already has.
        if (levelSetting != null)
        {            if (levelSetting.isEnemyMission)            {
                fireworks.transform.localPosition = new Vector3(0,-0.47f, -1);
                // The monster prefab is chosen by the settings' enemyName; if it is missing, the
                // error is logged and no enemy is spawned.
                UnityEngine.Object monsterPrefab = Resources.Load("Prefab/monsters/" + levelSetting.enemyName);
                if (monsterPrefab != null)
                {                    enemy = (Instantiate(monsterPrefab) as GameObject).transform;                }                else  Debug.LogError("Monster is not exist in folder Prefab/monsters/" + levelSetting.enemyName);
            }
            //Destroy all Gem-----------------------------------------          -begin
            while (obstaklesParent.childCount != 0)
            DestroyImmediate(obstaklesParent.GetChild(0).gameObject);
            //Destroy all Gem-----------------------------------------            -end

            //Initialize group-----------------------------------------             -begin
            if (GenWindow.runtime != null)
            {
                // Cleared so the editor's inspector list holds only this level's groups, which are
                // added as they are created.
                GenWindow.runtime.groupList.Clear();
            }
            // Groups are created before chips because chips are later moved under their group with
            // a child lookup by group name.
            for (int j = 0; j < levelSetting.allGroup.Count; j++)
            {
                GameObject group = new GameObject(levelSetting.allGroup[j].nameGroup);                group.transform.parent = obstaklesParent;                group.transform.position = levelSetting.allGroup[j].posGroup;
                // Moving groups get a MovingObject driven between the stored start and end
                // positions at the stored speed.
                if (levelSetting.allGroup[j].isMoving)
                {                                    MovingObject mo = group.AddComponent<MovingObject>();
                    mo.SetParametr(levelSetting.allGroup[j].startPos, levelSetting.allGroup[j].endPos, levelSetting.allGroup[j].moveSpeed);                }
                if (GenWindow.runtime != null)
                {

                    GenWindow.runtime.groupList.Add(group.AddComponent<GroupInspector>());                }
            }
                                        //Initialize group-----------------------------------------             -end
            randomDic.Clear();            positionForRandom.Clear();            for (int i = 0; i < levelSetting.allChip.Count; i++)
            {
                Transform chip = null;
                // athlete_Gem entries are not spawned here; their positions become candidate spots
                // for the random fruit placement below.
                if (levelSetting.allChip[i].nameChip == "athlete_Gem")
                {                    fruitPositionList.Add(levelSetting.allChip[i].posChip);
                }
                else
                {
                    // An unknown prefab name leaves chip null, so the entry is skipped without a
                    // message.
                    UnityEngine.Object chipPrefab = Resources.Load("Prefab/obstakles/" + levelSetting.allChip[i].nameChip);

                    if (chipPrefab != null)
                    {                        chip = (Instantiate(chipPrefab) as GameObject).transform;
                    }
                }
                if(chip!= null)
                {
                    // The clone gets the plain settings name, so later checks such as the teleport
                    // and soap name tests match it.
                    chip.name = levelSetting.allChip[i].nameChip;
                    chip.parent = obstaklesParent;                    chip.position = levelSetting.allChip[i].posChip;
                    // Chips with a random group are registered for the shuffle. Rotatable
                    // obstacles are told to detach their label before rotating and to reattach it
                    // after. DontRequireReceiver keeps a chip with no handler from raising an
                    // error.
                    if (levelSetting.allChip[i].randomGroup != -1)                    {                        if (randomDic.ContainsKey(levelSetting.allChip[i].randomGroup))                        {                            randomDic[levelSetting.allChip[i].randomGroup].Add(chip.transform);                        }                        else                        {                            randomDic.Add(levelSetting.allChip[i].randomGroup, new List<Transform> { chip});                        }                    }                    BaseObstacles bo = chip.GetComponent<BaseObstacles>();                    if (bo != null && bo.canRotate)                    {                         bo.SendMessage("DetachLable", SendMessageOptions.DontRequireReceiver);                        chip.rotation = Quaternion.Euler(levelSetting.allChip[i].rotationChip);                        bo.SendMessage("ReturnLable", SendMessageOptions.DontRequireReceiver);                       
                    }
                    // Teleport chips take both exit points from the settings.
                    if (chip.name.Contains("teleportGem") && bo != null)
                    {
                        (bo as TeleportGem).spaunPoint[0].position = levelSetting.allChip[i].portalExit1;
                        (bo as TeleportGem).spaunPoint[1].position = levelSetting.allChip[i].portalExit2;
                    }
                    // Soap chips take their scale from the settings.
                    if (bo != null && bo.name.Contains("soap_gem"))
                    {                        (bo as SoapGem).scale = levelSetting.allChip[i].scale;
                    }
                    // A positive height overrides the tiled sprite's height; zero or less keeps
                    // the prefab's height.
                    if (bo != null && levelSetting.allChip[i].higth > 0)                    {                        TiledSprite ts = chip.GetComponent<TiledSprite>();                        if (ts != null)                        {
                            ts.height = levelSetting.allChip[i].higth;                        }                    }
                    // "none" keeps the chip under the root parent. Any other name moves it under
                    // the group with that name, which Find looks up among the parent's direct
                    // children, where the groups were placed.
                    if (levelSetting.allChip[i].groupname != "none")
                    {
                        chip.parent = obstaklesParent.Find(levelSetting.allChip[i].groupname);
                    }
                    // Moving chips get their own MovingObject, independent of any moving group
                    // they sit in.
                    if (levelSetting.allChip[i].isMoving)
                    {
                        MovingObject mo= chip.gameObject.AddComponent<MovingObject>();
                        mo.SetParametr(levelSetting.allChip[i].startPos, levelSetting.allChip[i].endPos, levelSetting.allChip[i].moveSpeed);                    }
                }
            }
            // Boosts stored in the settings are placed at their saved positions, unlike the boosts
            // the player brings, which Start places at random.
            for (int i = 0; i < levelSetting.allBost.Count; i++)
            {
                Transform newBost = null;
                UnityEngine.Object bostPrefab = Resources.Load("Prefab/bost/" + levelSetting.allBost[i].nameBoost);
                if (bostPrefab != null)
                {                    newBost = (Instantiate(bostPrefab) as GameObject).transform;
                }
                if (newBost!= null)
                {
                    newBost.name = levelSetting.allBost[i].nameBoost;
                    newBost.parent = obstaklesParent;
                    newBost.position = levelSetting.allBost[i].posBost;
                }            }
            #region setpos_to_chips_in_randomgroups


            // Shuffles positions within each random group. It collects the group's positions, then
            // gives each chip a random one that is still unused. Chips at A, B and C may end up at
            // C, A and B. The pool is empty again after each group.
            foreach (var group in randomDic)            {
                for (int i = 0; i < group.Value.Count; i++)                {
                   positionForRandom.Add(group.Value[i].position);                }
                for (int i = 0; i < group.Value.Count; i++)                {                    int index = Random.Range(0, positionForRandom.Count);                    group.Value[i].position = positionForRandom[index];
                    positionForRandom.RemoveAt(index);                }            }
            #endregion
            // Each of fruitCount fruits takes a distinct random candidate spot, removed once used,
            // so fruitCount must not exceed the number of athlete_Gem entries.
            if (levelSetting.isFruitMission && fruitPositionList.Count > 0)            {
                for (int i = 0; i < levelSetting.fruitCount; i++)
                {
                    Transform obj = (Instantiate(Resources.Load("Prefab/obstakles/athlete_Gem")) as GameObject).transform;
                    obj.name = "athlete_Gem";
                    obj.parent = obstaklesParent;
                    int index = Random.Range(0, fruitPositionList.Count);
                    obj.position = fruitPositionList[index];
                    fruitPositionList.RemoveAt(index);                }            }
            // Collected counts exist only on chip-collect levels. Next, every BaseObstacles under
            // the parent that has a collect type adds one to its type's remaining count, including
            // fruit spawned above.
            if (levelSetting.isChipCollectMission)            {                countCollectedItem = new int[  System.Enum.GetNames(typeof(CollectItemType)).Length];            }
        }        countAllBaseObstakles = new int[System.Enum.GetNames(typeof(CollectItemType)).Length];        foreach (BaseObstacles bo in (this.obstaklesParent.GetComponentsInChildren<BaseObstacles>()))
        {            if (bo.curChypType != CollectItemType.none)            {                this.countAllBaseObstakles[(int)bo.curChypType] += 1;            }        }
        // Building is done, so movement is allowed again.
        canMoving = true;
        // When the fireworks animation finishes, it calls FireworksEnd, which opens the
        // congratulation window.
        this.fireworks.GetComponent<AnimEventDestroy_Modellers>().firewirks_end = this.FireworksEnd;    }



	// Use this for initialization
	void Start ()
    {
        SoundController.MusicPlay("gamemusic", true);
		// Reset here because the flag is static and would otherwise carry over from the previous
		// level.
		antiBoostUsed = false;
        // Fruit levels start counting from zero and are not pure score levels.
        if (levelSetting.isFruitMission)
        {
            collectFruitCount = 0;
            itScoreMission = false;

        }
        // A pure score level shows the first star score as its target. Otherwise, one block per
        // gem type shows how many of it the settings require.
        if ( !levelSetting.isChipCollectMission && !levelSetting.isFruitMission )
        {
            GameUI.runtime.InitCollectBlock(levelSetting.starScore[0]);        } else
        {            GameUI.runtime.InitCollectBlock(CollectItemType.athlete_Gem, levelSetting.fruitCount );
            // Each gem type gets a block with the count the settings require for it.
            GameUI.runtime.InitCollectBlock(CollectItemType.cannon_Gem, levelSetting.GetValueCollectetChipByName("cannon_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.column_Gem, levelSetting.GetValueCollectetChipByName("column_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.green_Gem, levelSetting.GetValueCollectetChipByName("green_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.simple1_Gem, levelSetting.GetValueCollectetChipByName("simple1_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.ten_Gem, levelSetting.GetValueCollectetChipByName("ten_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.triple_Gem, levelSetting.GetValueCollectetChipByName("triple_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.wings1_Gem, levelSetting.GetValueCollectetChipByName("wings1_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.wings2_Gem, levelSetting.GetValueCollectetChipByName("wings2_Gem"));
            GameUI.runtime.InitCollectBlock(CollectItemType.simple2_Gem, levelSetting.GetValueCollectetChipByName("simple2_Gem"));
            itScoreMission=false;
        }



        // Cap and enemy levels are not pure score levels either.
        if (levelSetting.isCapMission || levelSetting.isEnemyMission)
        {
            itScoreMission = false;            List<bool> randHas = new List<bool>();
            // Random caps: one flag per urn, true while randomCapValue lasts. 4 urns with value 2
            // give [true, true, false, false]. The setting itself is decremented to zero in the
            // process.
            if (levelSetting.isCapMission && levelSetting.randomCap && levelSetting.randomCapValue > 0)
            {
                for (int i = 0; i < urns.Length; i++)
                {
                    if (levelSetting.randomCapValue > 0)
                    {                        randHas.Add(true);                        levelSetting.randomCapValue--;                    }                    else randHas.Add(false);
                }
            }            for (int i = 0; i < urns.Length; i++)
            {
                // On enemy levels all urns are hidden, even if a cap mission is set as well.
                if (levelSetting.isEnemyMission)                {
                    urns[i].gameObject.SetActive(false);                }                else if (levelSetting.isCapMission)                {
                    // Each urn draws a random remaining flag, so the true flags land on random
                    // urns. Without random caps, urn i uses capHasTop[i].
                    if (randHas.Count > 0)                    {                        int index = Random.Range(0, randHas.Count);                        urns[i].InitUrn(levelSetting.isCapMission, randHas[index]);                        randHas.RemoveAt(index);                    }                    else urns[i].InitUrn(levelSetting.isCapMission, levelSetting.capHasTop[i]);                }
            }
        }        if (levelSetting.isEnemyMission)        {            GameUI.runtime.SetEnemyHealth(this.levelSetting.enemyHealth);        }        if (levelSetting.isCapMission)
        {
            GameUI.runtime.SetUrn();
        }

        // For each boost the player marked as used, an analytics event of its kind is logged.
        if (GlobalDataKeeper.runtime != null)        {            foreach (GlobalDataKeeper.BoostType i in (GlobalDataKeeper.BoostType[])System.Enum.GetValues(typeof(GlobalDataKeeper.BoostType)))            {                if (GlobalDataKeeper.runtime.usedBost[(int)i])                {                    switch (i)                    {                        case GlobalDataKeeper.BoostType.Fire_ball_bost:                            Kontagent.LogEvent(Kontagent.Subtype.it_fire_boost_used, "fire_boost_used", Kontagent.DataType.bost);                            break;                        case GlobalDataKeeper.BoostType.Increase_ball_bost:                            Kontagent.LogEvent(Kontagent.Subtype.it_bigball_boost_used, "bigball_boost_used", Kontagent.DataType.bost); ;                            break;                        case GlobalDataKeeper.BoostType.Score_bost:                            Kontagent.LogEvent(Kontagent.Subtype.it_score_boost_used, "score_boost_used", Kontagent.DataType.bost); ;                            break;                        case GlobalDataKeeper.BoostType.Double_ball_bost:                            Kontagent.LogEvent(Kontagent.Subtype.it_freeball_boost_used, "freeball_boost_used", Kontagent.DataType.bost); ;                            break;                        case GlobalDataKeeper.BoostType.Open_urn_bost:                            Kontagent.LogEvent(Kontagent.Subtype.it_busket_boost_used, "busket_boost_used", Kontagent.DataType.bost); ;                            break;
                        default:
                            // Each used boost also spends one from the player's stock and is
                            // spawned at a random free spot. Score changes are hooked to spawn
                            // anti-boosts only when the level lists some.
                            break;                    }                    GlobalDataKeeper.runtime.countBosts[(int)i]--;                    SpaunBoost(i);                }            }        }        if (levelSetting.allScump.Count > 0)        {            GameUI.runtime.ScoreIsChanged = SpaunAntiBost;        }
        else GameUI.runtime.ScoreIsChanged = null;        for (int i = 0; i < urns.Length; i++)        {            urns[i].scoreHit = levelSetting.capScores[i];        }


        // The obstacles' position tween starts only after the whole level and its boosts are set
        // up.
        obstaklesParent.GetComponent<TweenPosition>().enabled = true;
    }

    public void EnableRoof()
    {        this.roofGo.SetActive(true);    }




	/// <summary>
	/// Drops the spawn position for callers that don't need it.
	/// </summary>
	public void SpaunBoost(GlobalDataKeeper.BoostType type)
    {
        Vector3 v = Vector3.zero;
        SpaunBoost(type, ref v);
    }

    /// <summary>
    /// With the data keeper present, the spawn is skipped for an open-urn boost on a level without
    /// caps, or for a boost not yet unlocked by the player's opened level.
    /// </summary>
    public void SpaunBoost(GlobalDataKeeper.BoostType type, ref Vector3 posOut)
    {
        if (GlobalDataKeeper.runtime != null)
        {            if ((type == GlobalDataKeeper.BoostType.Open_urn_bost && !levelSetting.isCapMission) || GlobalDataKeeper.runtime.levelToOpenBoost[(int)type] > GlobalDataKeeper.openedLevel)            {                return;            }        }        Transform newBost = null;
        UnityEngine.Object bostPrefab = Resources.Load("Prefab/bost/" + type.ToString());
        if (bostPrefab != null)
        {            newBost = (Instantiate(bostPrefab) as GameObject).transform;
        }
        if (newBost != null)
        {
            newBost.name = type.ToString();
            newBost.parent = obstaklesParent;
            // Up to 16 random spots are drawn, one before the loop and up to 15 in it. It stops at
            // the first with no collider within 0.13 units; if none is free, the last draw is
            // used. z is fixed at 1.
            Vector2 pos = posForBostAndAntiBost();            for (int i = 0; i < 15; i++)
            {
                pos = posForBostAndAntiBost();
                if (PosIsEmpty(pos)) break;
            }            newBost.position = new Vector3(pos.x, pos.y, 1f);
            // Written only when the boost was created; otherwise the caller's vector keeps its
            // value.
            posOut = newBost.position;
        }
    }

    /// <summary>
    /// Score-change callback. An anti-boost spawns when the score crosses its value, that is
    /// prewScore &lt; value ≤ curScore: going from 900 to 1200 fires a 1000 entry, but one at 900
    /// does not fire.
    /// </summary>
    private void SpaunAntiBost(int prewScore, int curScore)
    {
        if (antiBoostUsed)
        {            return;        }        for (int i = 0; i <  levelSetting.allScump.Count; i++)
        {
            if (prewScore < levelSetting.allScump[i].scoreValue && levelSetting.allScump[i].scoreValue <= curScore)
            {
                Transform newScump = null;
                UnityEngine.Object scumpPrefab = Resources.Load("Prefab/antiBoost/" + levelSetting.allScump[i].nameScump);
                if (scumpPrefab != null)
                {                    newScump = (Instantiate(scumpPrefab) as GameObject).transform;
                }
                if (newScump != null)
                {
                    newScump.name = levelSetting.allScump[i].nameScump;
                    newScump.parent = obstaklesParent;
                    newScump.position = levelSetting.allScump[i].posScump;
                    // Sucker anti-boosts also take their point count and rotation flag from the
                    // settings.
                    if (levelSetting.allScump[i].nameScump == "SuckerGem")
                    {                        SuckerGem suk = newScump.GetComponent<SuckerGem>();
                        suk.pointCount = levelSetting.allScump[i].suckerCount;
                        suk.isRotating = levelSetting.allScump[i].canRotating;                    }                }
                // The entry is removed so it cannot fire twice; the index steps back so the entry
                // shifted into slot i is checked during this score change too.
                levelSetting.allScump.RemoveAt(i--);
                // The evil man is shown with the first anti-boost and stays active.
                if (!evilMan.activeSelf)                {
                    evilMan.SetActive(true);                }            }        }    }

    private Vector2 posForBostAndAntiBost()
    {
        // x is drawn from -2 to 2 and y from 0 to 2.
        return new Vector2(Random.Range(-2f, 2f), Random.Range(0f, 2f));
    }    
    private bool PosIsEmpty(Vector2 touchPos)
    {
        // A spot is free when no 2D collider overlaps a 0.13-unit circle around it.
        if (Physics2D.OverlapCircle(touchPos, 0.13f) == null)         {            return true;        }        return false;    }
    //a win condition
    public void IncreaseUrnHitCount()
    {
        // The cap mission clears when the hit count reaches the number of urns: with 3 urns, the
        // third hit clears it.
        if ( (++urnHitCount) == urns.Length && levelSetting.isCapMission)
        {
            levelSetting.isCapMission = false;
        }        GameUI.runtime.SetUrn(urnHitCount);    }
    /// <summary>
    /// It waits one physics step first, then starts the final sequence only if no ball is on the
    /// field and the sequence isn't already playing.
    /// </summary>
    private IEnumerator CheckBulletCount()
    {
        yield return new WaitForFixedUpdate();        if (!Launcher.runtime.HasBulletOnField() && !Launcher.runtime.animationEndBulletPlay)
        {            PlayAnimationEndBullet();        }
    }
    

    //bost
    public void OpenRandomUrn()
    {        Debug.Log("open");        List<Urn> closedUrns = new List<Urn>();
        // Only urns not yet hit are candidates; if all are hit, nothing happens.
        for (int i = 0; i < urns.Length; i++)        {            if (urns[i].UrnIsHit())continue;            closedUrns.Add(urns[i]);        }
        if (closedUrns.Count > 0)
        {            closedUrns[Random.Range(0, closedUrns.Count)].InitUrn(false,false);            IncreaseUrnHitCount();
        }    }
    //a addaptations condition
    public void IncreaseHitObstaclCount(CollectItemType type, Vector3 pos)
    {
        
        // cannon_Gem hits don't lower the remaining count. When a type's count reaches zero on a
        // level below 10000, a fire-ball boost spawns and an icon is shown moving from the hit
        // position to it.
        if (type != CollectItemType.cannon_Gem)
        {            this.countAllBaseObstakles[(int)type]--;         }        if (this.countAllBaseObstakles[(int)type] == 0)        {            Vector3 outVector = Vector3.zero;            if (GlobalDataKeeper.curLevel < 10000)
            {                this.SpaunBoost(GlobalDataKeeper.BoostType.Fire_ball_bost, ref outVector);                GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.FireBall, pos, outVector);
            }            
        }
        // Collected counts matter only while a chip-collect mission is open.
        if (!levelSetting.isChipCollectMission)
        {
            
            return;
        }

        // A hit counts only for types the level requires.
        if (GameController.runtime.levelSetting.GetValueCollectetChipByName(type.ToString()) > 0)
        {            GameUI.runtime.UpdateCollectLable(type, ++countCollectedItem[(int)type]);
        }
        // Re-evaluates the mission: it stays open if any gem type is still below its required
        // count and closes only when every type has met it. The none value is skipped by the ct >
        // none test.
        foreach (CollectItemType ct in (CollectItemType[])System.Enum.GetValues(typeof(CollectItemType)))
        {            if (ct > CollectItemType.none && countCollectedItem[(int)ct] < levelSetting.GetValueCollectetChipByName(ct.ToString()))
            {
                levelSetting.isChipCollectMission = true;
                break;
            }
            levelSetting.isChipCollectMission = false;
        }
    }
    /// <summary>
    /// Fruit stops counting once WaitFruit has run. The mission clears when the count equals
    /// fruitCount.
    /// </summary>
    public void IncreaseCollectObstaclesCount()
    {
        if (levelSetting.isFruitMission && !checkOnceWaitFruit)
        {
            if ( (++collectFruitCount) == levelSetting.fruitCount)
            {
                levelSetting.isFruitMission = false;
            }
            GameUI.runtime.UpdateCollectLable(CollectItemType.athlete_Gem, collectFruitCount);

        }    }

    public void EnemyIsDead() {
        if (this.levelSetting.isEnemyMission)        {
            this.levelSetting.isEnemyMission = false;
        }
    }
    /// <summary>
    /// Does nothing while the game is paused with timeScale 0.
    /// </summary>
    public void CheckLevelTask()
    {
        if (Time.timeScale == 0)
        {            return;        }
        // An open fruit mission waits three seconds so fruit can still land before the check
        // repeats.
        if (levelSetting.isFruitMission && !checkOnceWaitFruit)
        {            StartCoroutine(WaitFruit());            return;        }
        // On a level with no open mission, the score decides once no balls remain. A score exactly
        // equal to the first star score wins, since the first branch is checked first.
        if (!levelSetting.isEnemyMission && !levelSetting.isFruitMission && !levelSetting.isCapMission && !levelSetting.isChipCollectMission)
        {
            if (GameUI.runtime.Score >= levelSetting.starScore[0] && Launcher.runtime.GetBulletCount() == 0)
            {
                // Only the scene named "Game" plays the fireworks; elsewhere the congratulation
                // window opens at once.
                if (Application.loadedLevelName == "Game")                    PlayWinEffect();                else this.FireworksEnd();             }
            else if (GameUI.runtime.Score <= levelSetting.starScore[0] && Launcher.runtime.GetBulletCount() == 0)
            {
                // Stops movement before the loss window opens.
                GameController.canMoving = false;
                MenuController.runtime.OpenWindow(MenuController.Window.LooseWindow,true);
            }
        }
        else if (Launcher.runtime.GetBulletCount() == 0)
        {
            // Some mission is still open and no balls remain, so the level is lost.
            canMoving = false;
            MenuController.runtime.OpenWindow(MenuController.Window.LooseWindow, true);
        }
       
    }

    /// <summary>
    /// With balls left, shooting is locked and a 120° arc is split among them: 4 balls give a 30°
    /// step and angles of -60, -30, 0 and 30. With none left, the score decides at once.
    /// </summary>
    private void PlayAnimationEndBullet()
    {
        if (!Launcher.runtime.animationEndBulletPlay && Launcher.runtime.bulletsCount > 0)        {            Launcher.runtime.animationEndBulletPlay = true;            Launcher.runtime.canShot = false;            launcherDegreeStep = 120f / Launcher.runtime.bulletsCount;            ballNum = 0;            StartCoroutine(FireNextDeadBall());        }        else if (GameUI.runtime.Score >= levelSetting.starScore[0])        {            if (Application.loadedLevelName == "Game")                PlayWinEffect();            else this.FireworksEnd();         }        else        {            canMoving = false;            MenuController.runtime.OpenWindow(MenuController.Window.LooseWindow, true);        }
    }

    /// <summary>
    /// Each call fires one ball and schedules the next after half a second. When none remain it
    /// destroys the launcher's bullet. ballNum starts at 0 with each sequence, so every sequence
    /// spans the same arc.
    /// </summary>
    private IEnumerator FireNextDeadBall()    {        yield return new WaitForSeconds(0.5f);        float angle = -60f + launcherDegreeStep * ballNum;        ballNum++;        Launcher.runtime.transform.rotation = Quaternion.Euler(0, 0, angle);
        // Each final ball counts as in flight until DeadBulletAnimEnd. The launcher turns to the
        // next angle even on the last call, when no ball remains.
        if (Launcher.runtime.bulletsCount > 0)        {            SoundController.SoundPlay("finalballstart", false);

            ++flaingBall;            BulletDead bd = (((Instantiate(deadBulletTransform) as Transform)).transform).GetComponent<BulletDead>();            bd.transform.position = Launcher.runtime.bulletInstantiatePosition.position;            bd.FireDeadBullet(angle, bd.transform.position);            StartCoroutine(FireNextDeadBall());            Launcher.runtime.bulletsCount--;            GameUI.runtime.SetBulletCount(Launcher.runtime.bulletsCount);        }        else Launcher.runtime.DestoyBullet();    }

    /// <summary>
    /// When the last final ball ends and none remain, the first star score decides. The win effect
    /// plays here whatever the scene name.
    /// </summary>
    public void DeadBulletAnimEnd()
    {        --flaingBall;        if (flaingBall == 0 && Launcher.runtime.bulletsCount <= 0)
        {            if (GameUI.runtime.Score >= levelSetting.starScore[0])
            {                PlayWinEffect();            }            else
            {                canMoving = false;                MenuController.runtime.OpenWindow(MenuController.Window.LooseWindow, true);            }        }    }
    /// <summary>
    /// Fireworks show, the launcher is disabled and the music changes; the fireworks' end callback
    /// then opens the congratulation window.
    /// </summary>
    private void PlayWinEffect()
    {        for (int i = 0; i < urns.Length; i++)
        {
            urns[i].PlayWinAnimation();
        }
        fireworks.SetActive(true);        Launcher.runtime.enabled = false;        canMoving = false;        SoundController.MusicStop("gamemusic");        SoundController.SoundPlay("feerverk", false);        SoundController.SoundPlay("dance", true);
    }
    private void FireworksEnd()
    {
        canMoving = false;        MenuController.runtime.OpenWindow(MenuController.Window.CongratulationWin, true);
    }
    /// <summary>
    /// After three seconds, all collected items are frozen in place. The flag makes the repeated
    /// check skip the fruit branch, so an unmet fruit mission ends in a loss if no balls remain.
    /// </summary>
    private IEnumerator WaitFruit()
    {
        yield return new WaitForSeconds(3);
        
        foreach (CollectedItem ci in (obstaklesParent.GetComponentsInChildren<CollectedItem>()))
        {            ci.rigidbody2D.isKinematic = true;        }
        checkOnceWaitFruit = true;        canMoving = false;        CheckLevelTask();    }

    /// <summary>
    /// Undoes WaitFruit and the end-of-balls lock so play continues, and marks the level to play
    /// its balls out.
    /// </summary>
    public void ContinueLevel()
    {        foreach (CollectedItem ci in (obstaklesParent.GetComponentsInChildren<CollectedItem>()))        {            ci.rigidbody2D.isKinematic = false;        }        SoundController.MusicPlay("gamemusic", true);        checkOnceWaitFruit = false;        canMoving = true;        Launcher.runtime.animationEndBulletPlay = false;        Launcher.runtime.canShot = true;        itScoreMission = true;
    }

    #region Boost

    public bool CanEndMision()
    {
        // A level with missions ends once every mission goal is met: with balls left and none in flight, they go out in
        // the final sequence. A score level, or a level continued with bought balls, plays its balls out instead.
        bool goalsMet = !itScoreMission && !levelSetting.isEnemyMission && !levelSetting.isFruitMission && !levelSetting.isCapMission && !levelSetting.isChipCollectMission;
        // The check is deferred a physics step, so the result is returned before any final
        // sequence starts.
        if (goalsMet && Launcher.runtime.bulletsCount > 0) StartCoroutine(CheckBulletCount());
        return goalsMet;
    }

    /// <summary>
    /// The first star score is formatted with invariant grouping, so 15000 shows as "15,000".
    /// Mission lines follow for flags still set, so later calls list only the open goals.
    /// </summary>
    public string GetTaskText()
    {
        string str = Localization.Get("GetScorePref") + " " + string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,#}", levelSetting.starScore[0]) + " " + Localization.Get("GetScorePost");
        if (levelSetting.isCapMission)
        {
            str += "\nLight up the buckets";
        }
        if (levelSetting.isEnemyMission)
        {
            str += "\nKill the enemy";
        }
        if (levelSetting.isFruitMission)
        {
            str += "\n Collect " + levelSetting.fruitCount.ToString() + " fruit";
        }
        
        // Lists each required chip name with its count.
        if (levelSetting.isChipCollectMission)
        {            str += "\nCollect ";            foreach (collectChipSetting ccs in levelSetting.allChipToCollect)            {                str += ccs.nameChipToCollect + " - " + ccs.count.ToString() + "; ";            }        }
        return str;

    }

    /// <summary>
    /// Sets the static flag, so SpaunAntiBost spawns nothing more this level, then starts the
    /// energy wave.
    /// </summary>
    public void UseAntiBost()
	{
        antiBoostUsed = true;        this.energyWave.StartWave();
    }
    #endregion

    /// <summary>
    /// Stops this level's music and effect sounds and clears the static reference, so other
    /// components don't reach a destroyed controller.
    /// </summary>
    void OnDestroy()    {
        SoundController.MusicStop("gamemusic");
        SoundController.SoundStop("dance");
        SoundController.SoundStop("win");
        SoundController.SoundStop("feerverk");        runtime = null;
    }
}
