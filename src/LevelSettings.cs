/*
 * Holds the editable description of a level: global values such as ball count and star thresholds,
 * per-mission flags with their parameters, and lists of placed chips, groups, boosts, scamps and
 * rewards. The small classes below are the serializable records those lists hold. The only logic
 * keeps allChipToCollect as a name-keyed list of collection targets, which ChangeCollectChipCount
 * writes and GetValueCollectetChipByName reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSettings
{
    //общие моменты
    public int ballCount = 0;
    //star
    public int [] starScore = new int[3];

    //missions
    //cap
    public bool isCapMission = false;
    /// <summary>
    /// Fixed at five entries, as is capScores below.
    /// </summary>
    public bool[] capHasTop = new bool[5];
    public int[] capScores = new int[5];
    //random cap
    public bool randomCap = false;
    public int randomCapValue = 0;
    //enemy
    public bool isEnemyMission = false;
    public string enemyName;
    public int enemyHealth ;
    public int ballDamage ;
    //fruit
    public bool isFruitMission = false;
    public int fruitCount = 0;
    //collect chip
    public bool isChipCollectMission = false;
    public List<collectChipSetting> allChipToCollect  = new List<collectChipSetting>();
    //scamp
    public bool isScampMission = false;

    //all chip in field
    public List<chipSetting> allChip = new List<chipSetting>();
    //all group in field
    public List<groupSetting> allGroup = new List<groupSetting>();
    //all bostitems in field
    public List<bostSettings> allBost = new List<bostSettings>();
    //all scamps in field
    public List<scumpSettings> allScump = new List<scumpSettings>();
    //all rewards in field
    public List<rewardSettings> allRewards = new List<rewardSettings>();

    /// <summary>
    /// Updates the first entry whose name matches: a val of 0 removes it, and any other value
    /// overwrites its count. With no match the entry is appended, even when val is 0. Example:
    /// starting from {gem:3}, (gem,5) gives {gem:5}, then (gem,0) gives {}.
    /// </summary>
    public void ChangeCollectChipCount(string namechip , int val)
    {
        bool isExist = false;

        for (int i = 0; i < allChipToCollect.Count; i++)
        {
            if (allChipToCollect[i].nameChipToCollect == namechip)
            {
                if (val == 0)
                {
                    allChipToCollect.RemoveAt(i);
                    // Returning right after RemoveAt stops the loop from running on over shifted
                    // indexes and skips the append below.
                    return;
                }
                else
                {
                    allChipToCollect[i].count = val;
                    isExist = true;
                    break;
                }
            }
        }

        if (!isExist)
        {
            allChipToCollect.Add(new collectChipSetting(namechip, val));
        }
    }

    /// <summary>
    /// Returns the count of the first match, so an absent name and a removed one both read as 0.
    /// </summary>
    public int GetValueCollectetChipByName(string namechip)
    {
        for (int i = 0; i < allChipToCollect.Count; i++)
        {
            if (allChipToCollect[i].nameChipToCollect == namechip)
            {
                return allChipToCollect[i].count;
            }
        }

        return 0;
    }
  
}

/// <summary>
/// Position of a named group plus optional movement fields; it defaults to not moving, with
/// moveSpeed 5.
/// </summary>
[System.Serializable]
public class groupSetting
{
    public  string nameGroup = ""; //название группы
    public Vector3 posGroup; //позиция группы
    
    public bool isMoving = false;
    public float moveSpeed = 5f;
    public Vector2 startPos ;
    public Vector2 endPos;

}

 /// <summary>
 /// One placed object. scale and higth default to 1 and moveSpeed to 5, and both portal exit points
 /// are stored on every chip whether set or not.
 /// </summary>
 [System.Serializable]
public class chipSetting
{
    public string nameChip = ""; // название объекта
    public Vector3 posChip;// позиция объекта
    public Vector3 rotationChip;// поворот объекта
    public string groupname; //группа к которой принадлежит
    
    public bool isMoving = false;
    public float moveSpeed = 5f;
    public Vector2 startPos;
    public Vector2 endPos;
     
    //random group dont serialyzing
    [System.NonSerialized]
    public int randomGroup = -1;

    public Vector3 portalExit1;
    public Vector3 portalExit2;

    //scale
    public float scale = 1f;
    //higth
    public int higth = 1;

}

 [System.Serializable]
public class bostSettings
{
    public string nameBoost = "";//название буста
    public Vector3 posBost;//позиция бост айтема

}

 /// <summary>
 /// One collection target, the element type of LevelSettings.allChipToCollect.
 /// </summary>
 [System.Serializable]
public class collectChipSetting
{
    public string nameChipToCollect = ""; //название чипа
    public int count = 0;//сколько надо собрать

    public collectChipSetting()
    {
    }

    public collectChipSetting(string nameChip , int countChip)
    {
        this.nameChipToCollect = nameChip;
        this.count = countChip;
    }
}

 /// <summary>
 /// The three-argument constructor leaves suckerCount at 0 and canRotating false.
 /// </summary>
 [System.Serializable]
public class scumpSettings
{
    public string nameScump = "";//название сампа
    public int scoreValue;//сколько очков даст
    public Vector3 posScump;//позиция сампа
    public int suckerCount;//сколько отростков
    public bool canRotating = false;//может вращаться по краям

    public scumpSettings()
    {
    }

    public scumpSettings(string _nameScump, int _scoreValue, Vector3 _posScump)
    {
        this.nameScump = _nameScump;
        this.scoreValue = _scoreValue;
        this.posScump = _posScump;
    }
}

 /// <summary>
 /// A reward stored as a type string with an integer value.
 /// </summary>
 [System.Serializable]
public class rewardSettings
{
    public string type;
    public int value;

    public rewardSettings()
    {
    }

    public rewardSettings(string _type, int _value)
    {
        this.type = _type;
        this.value = _value;
    }
}

/// <summary>
/// Per-level flags kept in a record separate from LevelSettings.
/// </summary>
[System.Serializable]
public class LevelSetingsMap
{
    public bool isEnemy ;
    public string enemyName;
    public bool hasReward;
    public bool hasKristal;
    public bool hasSvitok;

}
