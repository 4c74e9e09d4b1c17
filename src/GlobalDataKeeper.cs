/*
 * Keeps one persistent game-state object that holds gold, stars, lives, level progress, high
 * scores, wall states and boost counts, and moves them to and from PlayerPrefsX. SetLevels must
 * run before the first Awake, because Awake calls Load, which reads the static level dictionary
 * SetLevels builds. Gold, stars and lives are static and raise event_updateLable on each set.
 * Per-level dictionaries live on the runtime instance. Update regenerates lives over time, and a
 * pause runs Save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GlobalDataKeeper : MonoBehaviour
{
	public static GlobalDataKeeper runtime;

	[SerializeField]	private Texture2D[] cursorTexture;

	static DateTime time_lastLifeGain;
	System.TimeSpan timer_forLife;
	int timeToNextLife=30;
	public static List<BuyableItem> buyableItems;
	/// <summary>
	/// Order matters: each value's position is its index into countBosts, usedBost, newBostisShow
	/// and levelToOpenBoost.
	/// </summary>
	public enum BoostType {Ice_bomb_bost,Aim_bost, Score_bost, Fire_ball_bost, Anti_boost_bost,Double_ball_bost,Open_urn_bost,Increase_ball_bost,Fire_bullet_bost,Decrese_ball_bost};
	
	public delegate void    EventHandler();	
	public static event EventHandler    event_updateLable;

	/// <summary>
	/// Both maps are keyed by the lowercased level asset name, such as "level_12", and only
	/// SetLevels fills them.
	/// </summary>
	static Dictionary<string, UnityEngine.Object>levelDictionary;
	static Dictionary<string, LevelSetingsMap> levelSettingsMapDic;
	/// <summary>
	/// Per level number: -1 is locked, 0 is open with no stars, and a value above 0 is the best
	/// star count stored by SetLevelStatusAndOpenNext.
	/// </summary>
	public Dictionary<int, int> levelStatus = new Dictionary<int, int>();
	public Dictionary<int, int> hightScore = new Dictionary<int, int>();
	public Dictionary<string, int>wallStatus = new Dictionary<string, int>();

	#region trick fields
	/// <summary>
	/// Each stored value is the real amount plus a random offset in 0..499, drawn again on every
	/// set, so read these only through the properties below.
	/// </summary>
	static int _goldCount;
	static int randGold = 0;
	static int _starsCount;
	static int randKey = 0;
	static int _lifeCount = 5;
	static int randLife = 0;
	static int _curLevel = 1;
	#endregion

	#region properties


	public static int goldCount
	{
		get { return _goldCount - randGold; }
		set
		{
			// Example: setting 100 with an offset of 37 stores 137, and the getter returns 137 -
			// 37 = 100.
			randGold = UnityEngine.Random.Range(0, 500);
			_goldCount = value +randGold;
			if(event_updateLable!= null)
			event_updateLable();
		}
	}

	public static int starsCount
	{
		get { return _starsCount - randKey; }
		set
		{
			randKey =UnityEngine.Random.Range(0, 500);
			_starsCount =  value + randKey;
			if(event_updateLable!= null)
			event_updateLable();

		}
	}

	public static int lifeCount
	
	{
		get { return _lifeCount - randLife; }
		set
		{
			// Lives are capped at 5. The timer restarts only on the step from exactly 5 to 4, so
			// spending from a full stock starts the regeneration clock, while lower counts keep
			// the clock already running.
			value = Mathf.Min(value, 5);
			if(value==4 && _lifeCount  -randLife == 5) time_lastLifeGain = System.DateTime.Now; 
			randLife = UnityEngine.Random.Range(0, 500);
			_lifeCount = value + randLife;
			if(event_updateLable!= null)
			event_updateLable();
		}
	}

	public static int curLevel
	{ 
		get { return _curLevel;} 
		set
		{ 
			_curLevel = value;
		    // Levels numbered 1000 or more never raise openedLevel, matching the same limit in
		    // Load.
		    if(_curLevel> openedLevel && _curLevel<1000)
			openedLevel = curLevel ; 
		}
	}
	#endregion

	[HideInInspector]
	public int[] countBosts;
	[HideInInspector]
	public bool[] usedBost;
	[HideInInspector]
	public int[] levelToOpenBoost;

	[HideInInspector]
	public bool[] newBostisShow;

	public static int
		openedLevel,
		passedLevel,
		totalLevel;

	public static int levelToPlayStarAnim;

	void Awake ()
	{
		// Singleton: a second instance, for example from reloading the scene, destroys itself
		// before it can load or overwrite state.
		if (runtime != null)
		{
			DestroyImmediate (this.gameObject);
			return;
		}
		runtime = this;
		DontDestroyOnLoad (this.gameObject);
		// Both arrays get one slot per BoostType value, which is 10.
		countBosts = new int[Enum.GetNames (typeof(BoostType)).Length];
		usedBost = new bool[Enum.GetNames (typeof(BoostType)).Length];
		newBostisShow = new bool[10];

		// Index 6 is overwritten by GetTaskText each time a level's task text is built.
		levelToOpenBoost = new int[] {9999, 5, 3, 20, 55,10, 15, 8, 20, 9999 };
		Load ();
	}

	void Update ()
	{
			// Runs every frame. Example: 75 minutes since the last gain gives 75 / 30 = 2 lives,
			// subject to the cap of 5, and the clock restarts from now.
			timer_forLife = System.DateTime.Now.Subtract(time_lastLifeGain);
			if(timer_forLife.TotalMinutes >= timeToNextLife)
			{
			time_lastLifeGain  = System.DateTime.Now;
			lifeCount += (int)timer_forLife.TotalMinutes/timeToNextLife; 
			PlayerPrefsX.SetString("time_lastLifeGain", time_lastLifeGain.ToString());
			}

	}

	/// <summary>
	/// Reads through a cache: a key not yet cached is read from PlayerPrefsX (defaulting to -1),
	/// and that value is kept even if it is -1.
	/// </summary>
	public int GetWallStatus(string _key)
	{
			if(wallStatus.ContainsKey(_key))
			return wallStatus[_key];
			int val = PlayerPrefsX.GetInt(_key, -1);
			wallStatus.Add(_key, val);
			return val;

	}

	/// <summary>
	/// Changes only memory; the value reaches PlayerPrefsX under its raw key on the next Save.
	/// </summary>
	public void SetWallStatus(string _key, int val)
	{
			if(wallStatus.ContainsKey(_key))
			wallStatus[_key] = val;
			else
			wallStatus.Add(_key,val);

	}


	public  string GetTimerText()
	{
		// Countdown to the next life. Example: after 12 minutes 20 seconds it shows 30:00 - 12:20
		// = "17:40".
		System.TimeSpan tspan = new System.TimeSpan(0,timeToNextLife,0);
		tspan = tspan.Subtract(timer_forLife);
		return  string.Format("{0:00}:{1:00}",tspan.Minutes ,tspan.Seconds);
	}

	public void SetLevelStatusAndOpenNext(int stars)
	{
		// Stores the best star count for curLevel only if the level is known. levelToPlayStarAnim
		// is set to curLevel only when the level earns stars for the first time. Example: stored 0
		// and stars 2 stores 2 and sets the animation level.
		if(levelStatus.ContainsKey(curLevel))
		{
			int curInStatus =  this.levelStatus[curLevel];
			if(curInStatus< stars)
			{
			     this.levelStatus[curLevel]= stars;
			}
			 if(curInStatus<=0  && stars>0)
			{
				levelToPlayStarAnim = curLevel  ; 
			}else
			{
				levelToPlayStarAnim = -1;
			}
		}
		else
		{
			levelToPlayStarAnim = -1;
		}

		// Written right away rather than waiting for Save.
		PlayerPrefsX.SetInt("levelToPlayStarAnim", levelToPlayStarAnim);

	}

	public  void OpenNextLevel(int level)
	{
		// Only a locked level known to levelStatus is opened; an unknown next level is ignored and
		// one already open keeps its stars.
		if(levelStatus.ContainsKey(level+1) && levelStatus[level+1] < 0)
			{
				levelStatus[ level +1 ] = 0;
			}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			 Save();
			 PlayerPrefsX.SetString("time_lastLifeGain", time_lastLifeGain.ToString());
		 }
		else
		{
			// On resume, only the life clock is reloaded; it falls back to now if nothing was
			// saved.
			time_lastLifeGain = System.DateTime.Parse(PlayerPrefsX.GetString("time_lastLifeGain", System.DateTime.Now.ToString()));

		}

	}


	public static string GetTaskText(int levelNumber)
	{
		LevelSettings level = SaveAndLoad.LoadLevel(levelNumber);
		string  str ="Get "+ level.starScore[0].ToString()+ " Points";
		if(level.isCapMission)
		{
			// Side effect: the bucket boost (index 6) unlocks at level 20 for cap missions and is
			// effectively out of reach otherwise.
			runtime.levelToOpenBoost [6] = 20;
			str +="\nLight up the buckets";
		}else
		{
			runtime.levelToOpenBoost [6] = 99999;
		}
		if(level.isEnemyMission)
		{	
			str += "\nKill the enemy";
		}
		if(level.isFruitMission)
		{
			str += "\n Collect " + level.fruitCount.ToString () + " fruit";
		}
		if(level.isChipCollectMission)
		{
			str += "\nCollect ";
			foreach(collectChipSetting setting in level.allChipToCollect)
			{
				str += setting.nameChipToCollect + " - " + setting.count.ToString() + "; ";
			}
		}

		return str;

	}

	public static string GetTaskText()
	{
		return GetTaskText (curLevel);
	}

	public void SetHightScore(int score)
	{

		// Only a level already known to hightScore, and only a higher score, is recorded.
		if(hightScore.ContainsKey (curLevel) && score >hightScore[curLevel] )
		{
			hightScore[curLevel] = score;
		}


	}

	public void SetHightScore(float score)
	{
		// Truncates toward zero, so 12.9 records 12.
		this.SetHightScore ((int)score);
	}

	public void AddReward(string name, int value)
	{

		// Boost rewards map to countBosts indexes 0 to 7; unrecognised names are ignored.
		if(name== "FreezingBomb")countBosts[0]+= value;
		if(name== "Aim")countBosts[1]+= value;
		if(name== "PointsBonus")countBosts[2]+= value;
		if(name== "FireBall")countBosts[3]+= value;
		if(name== "AntiBoostsDeactivator")countBosts[4]+= value;
		if(name== "DoubleBall")countBosts[5]+= value;
		if(name== "UnlockBusket")countBosts[6]+= value;
		if(name== "BigBall")countBosts[7]+= value;
		// Lives and Gold go through their properties, so lives are still capped at 5 and
		// event_updateLable fires.
		if(name== "Lives"  )lifeCount += value;
		if(name=="Gold")goldCount += value;




	}

	/// <summary>
	/// Key formats are "level"+N, "score"+N, "countBosts"+i and "newBostisShow"+i; wall keys are
	/// stored exactly as given.
	/// </summary>
	public void Save()
	{
		foreach (var item in levelStatus)
		{
			
			 PlayerPrefsX.SetInt("level" + item.Key.ToString(), item.Value);

		}
		foreach (var item in wallStatus)
		{
			PlayerPrefsX.SetInt(item.Key,  item.Value);
		}
		foreach (var item in hightScore)
		{
			PlayerPrefsX.SetInt("score" + item.Key.ToString(), item.Value);

		}
		for (int i = 0; i < countBosts.Length; i++)
		{
			PlayerPrefsX.SetInt("countBosts" + i, countBosts[i]);
		}
		PlayerPrefsX.SetString("time_lastLifeGain", time_lastLifeGain.ToString());
		PlayerPrefsX.SetInt("lifeCount", lifeCount);
		PlayerPrefsX.SetInt("goldCount", goldCount);
		PlayerPrefsX.SetInt("levelToPlayStarAnim", levelToPlayStarAnim);

		for (int i = 0; i < newBostisShow.Length ; i++)
		{
			PlayerPrefsX.SetBool("newBostisShow" + i.ToString(), newBostisShow[i]);
		}
		PlayerPrefsX.Save();


	}

	public void LoadDebug()
	{
		Load();
	}

	void Load ()
	{
		
		totalLevel =  levelDictionary.Count;
		levelStatus.Clear();
		hightScore.Clear();
		openedLevel = 0;
		
		foreach( string key in levelDictionary.Keys)
		{
			// "level_7" parses to 7. A key in any other form makes int.Parse throw.
			int  level_number= (int.Parse(key.Replace("level_", string.Empty)));
			var level_status = PlayerPrefsX.GetInt("level"+level_number.ToString(), -1);
			var level_score = PlayerPrefsX.GetInt("score"+level_number.ToString(), 0);
			// openedLevel is counted afresh on each Load.
			if(level_status>=0 && level_number < 1000)
			openedLevel++;
			hightScore.Add(level_number, level_score);
			levelStatus.Add(level_number, level_status );

		}
		// Level 1 must be among the loaded levels, or this lookup throws. A locked level 1 is
		// forced open on each load.
		if(levelStatus[1] == -1)
		{
			openedLevel = 1;
			levelStatus[1] = 0;
		}

		// Defaults for a fresh install: 1 life, 30 gold and 3 of each boost.
		lifeCount = PlayerPrefsX.GetInt("lifeCount", 1);
		time_lastLifeGain = System.DateTime.Parse(PlayerPrefsX.GetString("time_lastLifeGain", System.DateTime.Now.ToString()));
		goldCount = PlayerPrefsX.GetInt("goldCount", 30);

		for (int i = 0; i < countBosts.Length; i++)
		{
			countBosts[i] = PlayerPrefsX.GetInt("countBosts" + i, 3);
		}

		levelToPlayStarAnim = PlayerPrefsX.GetInt("levelToPlayStarAnim",  -1);

		for (int i = 0; i < newBostisShow.Length; i++)
		{
			newBostisShow[i] = PlayerPrefsX.GetBool("newBostisShow" + i.ToString(), false);
		}
	}

	public static LevelSettings GetLevelByName(string _name )
	{
			// Keys are lowercase, so callers must pass a lowercased name.
			if(levelDictionary.ContainsKey(_name) )
			return SaveAndLoad.LoadLevel(levelDictionary[_name]);
			return null;

	}

	public static LevelSetingsMap GetMapSettings(string  _name)
	{
		if(levelSettingsMapDic.ContainsKey(_name) )
		return  levelSettingsMapDic[_name];
		return null;

	}

	public static void SetLevels(UnityEngine.Object[] obj)
	{
			levelDictionary = new Dictionary<string, UnityEngine.Object>();
			levelSettingsMapDic = new Dictionary<string, LevelSetingsMap>();
			foreach(UnityEngine.Object _obj  in obj)
			{
				LevelSetingsMap settings = new LevelSetingsMap();
				LevelSettings level = SaveAndLoad.LoadLevel(_obj);
				// Dictionary.Add throws if two assets share a name once lowercased.
				levelDictionary.Add(_obj.name.ToLower(), _obj  );
				if(level.isEnemyMission)
				{
					settings.isEnemy = true;
					settings.enemyName = level.enemyName;
				}
				if(level.allRewards.Count>0)
				{

					// The reward flag uses the asset name in its original case, stored as a bool
					// string. A level with rewards and no saved flag counts as still having its
					// reward.
					if(PlayerPrefsX.HasKey(_obj.name + "reward"))
					{
						settings.hasReward =bool.Parse(PlayerPrefsX.GetString(_obj.name + "reward"));
					}else
					settings.hasReward  = true;
				}

				levelSettingsMapDic.Add(_obj.name.ToLower(), settings);
			}

	}

	/// <summary>
	/// Keeps the caller's list itself, so later changes to it are visible here.
	/// </summary>
	public static void SetBuyebleItem(List<BuyableItem> bitem)
	{

		buyableItems = bitem;


	}

}
