/*
 * Saves level layouts and chip patterns to XML files and reads them back into LevelSettings
 * objects and pattern dictionaries. SaveLevel and SavePattern write under LevelsXML inside
 * Application.dataPath. The two LoadLevel overloads read either that file or a TextAsset, and both
 * pass a text reader to Load. Load makes one forward pass and matches elements by name only.
 * Vectors are stored as their formatted strings and are parsed back by stringToVector3 and
 * stringToVector2. Load expects the attribute names and element order that SaveLevel writes, so
 * the writer and the reader must change together.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using UnityEngine;

public class SaveAndLoad
{
    /// <summary>
    /// This is the root for files read and written at edit time. LoadLevel(int), SaveLevel,
    /// SavePattern and the generator branch of LoadPattern each append "/" and the relative folder
    /// to it.
    /// </summary>
    public static readonly string PathToResourcesFolderGenerator = Application.dataPath;
    public static readonly string PathToResourcesFolderGame = Application.dataPath + "/Resources/";
    /// <summary>
    /// Both roots use this relative folder. It is joined to the data path for file access, and it
    /// is used alone with Resources.Load, where "LevelsXML/pattern" names the pattern asset without
    /// its extension.
    /// </summary>
    public static readonly string PathToXMLFolder_relative = "LevelsXML/";    
    
    
    /// <summary>
    /// Writes the level as level_&lt;levelNum&gt;.xml and replaces any file with that name; for
    /// example, level 7 goes to &lt;dataPath&gt;/LevelsXML/level_7.xml. The settings must hold at
    /// least three star scores and five cap flags and cap scores, because those indexes are read
    /// unconditionally.
    /// </summary>
    public static void SaveLevel(LevelSettings _levelSeting,int levelNum)
	{
        string pathToXML = string.Empty;
        // The folder is created first because XmlWriter.Create cannot open a file in a folder that
        // does not exist.
        if(!Directory.Exists(PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative))
        {
            Directory.CreateDirectory(PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative);
        }

        pathToXML = PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative + "level_" + levelNum + ".xml";

		// Tabs and CRLF line breaks only change the layout of the file. Load ignores whitespace
		// nodes because it acts on elements alone.
		XmlWriterSettings xmlWriterSettinggs = new XmlWriterSettings
        {
            Encoding = Encoding.UTF8,
            NewLineChars = "\r\n",
            NewLineHandling = NewLineHandling.Replace,
            Indent = true,
            IndentChars = "\t",
        };

        XmlWriter xmlWriter = XmlWriter.Create(pathToXML, xmlWriterSettinggs);

		xmlWriter.WriteStartDocument();
		xmlWriter.WriteStartElement("Level");

		// startSettings holds one child element per setting. Load never looks at this container
		// and matches each child by its own name.
		xmlWriter.WriteStartElement("startSettings");

		xmlWriter.WriteStartElement("ballCount");
		xmlWriter.WriteAttributeString("value", _levelSeting.ballCount.ToString());
		xmlWriter.WriteEndElement();

		xmlWriter.WriteStartElement("starScore");
		xmlWriter.WriteAttributeString("star1", _levelSeting.starScore[0].ToString());
		xmlWriter.WriteAttributeString("star2", _levelSeting.starScore[1].ToString());
		xmlWriter.WriteAttributeString("star3", _levelSeting.starScore[2].ToString());
		xmlWriter.WriteEndElement();

        // Every cap attribute is always written. Load reads cap1 to cap5 and the two random-cap
        // values only when value is True, so they matter only for a cap mission.
        xmlWriter.WriteStartElement("isCapMission");
        // bool.ToString writes "True" or "False", and bool.Parse reads either one back.
        xmlWriter.WriteAttributeString("value", _levelSeting.isCapMission.ToString());
        xmlWriter.WriteAttributeString("cap1", _levelSeting.capHasTop[0].ToString());
        xmlWriter.WriteAttributeString("cap2", _levelSeting.capHasTop[1].ToString());
        xmlWriter.WriteAttributeString("cap3", _levelSeting.capHasTop[2].ToString());
        xmlWriter.WriteAttributeString("cap4", _levelSeting.capHasTop[3].ToString());
        xmlWriter.WriteAttributeString("cap5", _levelSeting.capHasTop[4].ToString());
        xmlWriter.WriteAttributeString("randomCap", _levelSeting.randomCap.ToString());
        xmlWriter.WriteAttributeString("randomCapValue", _levelSeting.randomCapValue.ToString());
        xmlWriter.WriteEndElement();

        xmlWriter.WriteStartElement("capScore");
        xmlWriter.WriteAttributeString("capScore_0", _levelSeting.capScores[0].ToString());
        xmlWriter.WriteAttributeString("capScore_1", _levelSeting.capScores[1].ToString());
        xmlWriter.WriteAttributeString("capScore_2", _levelSeting.capScores[2].ToString());
        xmlWriter.WriteAttributeString("capScore_3", _levelSeting.capScores[3].ToString());
        xmlWriter.WriteAttributeString("capScore_4", _levelSeting.capScores[4].ToString());
        xmlWriter.WriteEndElement();

        // Load parses enemyHealth and ballDamage only for an enemy mission, and it accepts a
        // missing enemyname attribute.
        xmlWriter.WriteStartElement("isEnemyMission");
        xmlWriter.WriteAttributeString("value", _levelSeting.isEnemyMission.ToString());
        xmlWriter.WriteAttributeString("enemyname", _levelSeting.enemyName);
        xmlWriter.WriteAttributeString("enemyHealth", _levelSeting.enemyHealth.ToString());
        xmlWriter.WriteAttributeString("ballDamage", _levelSeting.ballDamage.ToString());
        xmlWriter.WriteEndElement();

		// This element must come before needToCollect, because Load accepts chiptocollect entries
		// only after it has read a true value here.
		xmlWriter.WriteStartElement("isChipCollectMission");
		xmlWriter.WriteAttributeString("value", _levelSeting.isChipCollectMission.ToString());
		xmlWriter.WriteEndElement();

        
		// needToCollect is always written, but it has no children unless the level is a
		// chip-collect mission.
		xmlWriter.WriteStartElement("needToCollect");
        if (_levelSeting.isChipCollectMission)
        {
			for (int i = 0; i < _levelSeting.allChipToCollect.Count; i++)
			{
				xmlWriter.WriteStartElement("chiptocollect");
				xmlWriter.WriteAttributeString("name", _levelSeting.allChipToCollect[i].nameChipToCollect);
				xmlWriter.WriteAttributeString("count", _levelSeting.allChipToCollect[i].count.ToString());
				xmlWriter.WriteEndElement();
			}
				
        }
        xmlWriter.WriteEndElement();
       
        
		// fruitCount is always written, but Load reads it only when value is True.
		xmlWriter.WriteStartElement("isFruitMission");
		xmlWriter.WriteAttributeString("value", _levelSeting.isFruitMission.ToString());
		xmlWriter.WriteAttributeString("fruitCount", _levelSeting.fruitCount.ToString());
		xmlWriter.WriteEndElement();

		xmlWriter.WriteStartElement("isScampMission");
		xmlWriter.WriteAttributeString("value",_levelSeting.isScampMission.ToString());
		xmlWriter.WriteEndElement();

		// Closes startSettings; the lists that follow sit directly under Level.
		xmlWriter.WriteEndElement();

		xmlWriter.WriteStartElement("groups");

		for (int i = 0; i < _levelSeting.allGroup.Count; i++)
        {
			xmlWriter.WriteStartElement("group");
            xmlWriter.WriteAttributeString("name", _levelSeting.allGroup[i].nameGroup);
            // F2 rounds each component to two decimals. For example, the position (1.234, 5, 0) is
            // stored as "(1.23, 5.00, 0.00)", and stringToVector3 reads it back as 1.23, 5, 0.
            xmlWriter.WriteAttributeString("position", _levelSeting.allGroup[i].posGroup.ToString("F2"));
            // Movement attributes are written only for moving groups, and Load parses them only
            // when isMoving is True, so the two conditions must agree.
            xmlWriter.WriteAttributeString("isMoving", _levelSeting.allGroup[i].isMoving.ToString());
            if(_levelSeting.allGroup[i].isMoving)
            {
                xmlWriter.WriteAttributeString("startPos", _levelSeting.allGroup[i].startPos.ToString("F2"));
                xmlWriter.WriteAttributeString("endPos", _levelSeting.allGroup[i].endPos.ToString("F2"));
                // moveSpeed uses the default float format, so it keeps more precision than the
                // two-decimal positions.
                xmlWriter.WriteAttributeString("moveSpeed",_levelSeting.allGroup[i].moveSpeed.ToString());
            }
			xmlWriter.WriteEndElement();
        }

		xmlWriter.WriteEndElement();

		xmlWriter.WriteStartElement("chips");

		for (int i = 0; i < _levelSeting.allChip.Count; i++)
        {
            // Any chip whose name contains "core" is left out of the file, so a level loaded from
            // it has no such chips.
            if(_levelSeting.allChip[i].nameChip.Contains("core")) continue;

			xmlWriter.WriteStartElement("chip");
			xmlWriter.WriteAttributeString("name", _levelSeting.allChip[i].nameChip);
            xmlWriter.WriteAttributeString("position", _levelSeting.allChip[i].posChip.ToString("F2"));
            xmlWriter.WriteAttributeString("rotation", _levelSeting.allChip[i].rotationChip.ToString("F2"));
            // groupname must not be null here, because ToString is called on it.
            xmlWriter.WriteAttributeString("group", _levelSeting.allChip[i].groupname.ToString());
            xmlWriter.WriteAttributeString("randomGroup", _levelSeting.allChip[i].randomGroup.ToString());
            xmlWriter.WriteAttributeString("isMoving", _levelSeting.allChip[i].isMoving.ToString());
            if (_levelSeting.allChip[i].isMoving)
            {
                xmlWriter.WriteAttributeString("startPos", _levelSeting.allChip[i].startPos.ToString("F2"));
                xmlWriter.WriteAttributeString("endPos", _levelSeting.allChip[i].endPos.ToString("F2"));
                xmlWriter.WriteAttributeString("moveSpeed", _levelSeting.allChip[i].moveSpeed.ToString());
            }

            // higth is written only when it is positive. When the attribute is missing, the loaded
            // chip keeps its default value.
            if (_levelSeting.allChip[i].higth>0)
            {
                xmlWriter.WriteAttributeString("higth", _levelSeting.allChip[i].higth.ToString());
            }

            // Exits are written for any name that contains "teleportGem". This matches the
            // substring test in Load, which needs both exit1 and exit2.
            if (_levelSeting.allChip[i].nameChip.Contains("teleportGem"))
            {
                xmlWriter.WriteAttributeString("exit1", _levelSeting.allChip[i].portalExit1.ToString("F2"));
                xmlWriter.WriteAttributeString("exit2", _levelSeting.allChip[i].portalExit2.ToString("F2"));
            }
            // Load treats scale as optional, so a soap_gem chip without it still parses.
            if (_levelSeting.allChip[i].nameChip.Contains("soap_gem"))
            {
                xmlWriter.WriteAttributeString("scale", _levelSeting.allChip[i].scale.ToString());
            }
			xmlWriter.WriteEndElement();
        }

		xmlWriter.WriteEndElement();

		// Load matches the element names "bosts"/"bost" and "scamps"/"scamp". If one is renamed
		// here only, those objects are dropped on load.
		xmlWriter.WriteStartElement("bosts");

		for (int i = 0; i < _levelSeting.allBost.Count; i++)
        {
			xmlWriter.WriteStartElement("bost");
			xmlWriter.WriteAttributeString("name", _levelSeting.allBost[i].nameBoost);
            xmlWriter.WriteAttributeString("position", _levelSeting.allBost[i].posBost.ToString("F2"));
			xmlWriter.WriteEndElement();
        }

		xmlWriter.WriteEndElement();

		xmlWriter.WriteStartElement("scamps");

		for (int i = 0; i < _levelSeting.allScump.Count; i++)
        {
			xmlWriter.WriteStartElement("scamp");
			xmlWriter.WriteAttributeString("name",_levelSeting.allScump[i].nameScump);
			xmlWriter.WriteAttributeString("scores", _levelSeting.allScump[i].scoreValue.ToString());
            xmlWriter.WriteAttributeString("pos", _levelSeting.allScump[i].posScump.ToString("F2"));
            // This is an exact name match, unlike the substring tests on chip names. Only
            // SuckerGem entries get suckerCount and canRotating.
            if(_levelSeting.allScump[i].nameScump == "SuckerGem")
            {
                xmlWriter.WriteAttributeString("suckerCount", _levelSeting.allScump[i].suckerCount.ToString());
                xmlWriter.WriteAttributeString("canRotating", _levelSeting.allScump[i].canRotating.ToString());
            }
			xmlWriter.WriteEndElement();
        }

		xmlWriter.WriteEndElement();
        

		xmlWriter.WriteStartElement("rewards");
		for (int i = 0; i < _levelSeting.allRewards.Count; i++)
		{
			xmlWriter.WriteStartElement("reward");
			xmlWriter.WriteAttributeString("type", _levelSeting.allRewards[i].type);
			xmlWriter.WriteAttributeString("value", _levelSeting.allRewards[i].value.ToString());
			xmlWriter.WriteEndElement();
		}
		xmlWriter.WriteEndElement();

        xmlWriter.WriteEndElement();

		xmlWriter.WriteEndDocument();
		// Close flushes the buffered output to the file; before this call the file may be
		// incomplete.
		xmlWriter.Close();
	}

    /// <summary>
    /// Reads a level from an asset. level must be a TextAsset: if the cast fails, t is null and
    /// reading t.text throws.
    /// </summary>
    public static LevelSettings LoadLevel(Object  level)
    {
        string pathToXML = string.Empty;

        StringReader reader = null;
        TextAsset t = level as TextAsset;
        reader = new StringReader(t.text);


        if (!string.IsNullOrEmpty(pathToXML) && !File.Exists(pathToXML))
        {
            Debug.Log(string.Format("Can't find file '{0}'", pathToXML));
            return null;
        }
        XmlTextReader xmlReader = null;

        // Load reads this XML reader to the end and closes it.
        xmlReader = new XmlTextReader(reader);
        
        
        return Load(xmlReader);
    }

    /// <summary>
    /// Reads level_&lt;levelNum&gt;.xml from the folder that SaveLevel writes to. The StreamReader
    /// constructor throws FileNotFoundException if that level was never saved.
    /// </summary>
    public static LevelSettings LoadLevel(int levelNum)
    {
        string pathToXML = string.Empty;

        StreamReader reader = null;
        pathToXML = PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative + "level_" + levelNum.ToString() + ".xml";

        reader = new StreamReader(pathToXML);

        XmlTextReader xmlReader = null;

        xmlReader = new XmlTextReader(reader);
       
       
        // The file is closed also when a malformed file makes Load throw.
        try
        {
            return Load(xmlReader);
        }
        finally
        {
            reader.Close();
        }
    }
        

    /// <summary>
    /// Fills a new LevelSettings in one forward pass. Elements are matched by name at any depth, so
    /// container elements and unknown elements are passed over. If a required attribute is missing,
    /// GetAttribute returns null and int.Parse or bool.Parse throws. The reader is closed before
    /// the method returns.
    /// </summary>
    private static LevelSettings Load(XmlTextReader reader)
    {
        LevelSettings ls = new LevelSettings();
        // A null resolver stops the reader from fetching external DTDs or entities that the
        // document refers to.
        reader.XmlResolver = null;
       
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name == "ballCount")
                {
                    ls.ballCount = int.Parse(reader.GetAttribute("value"));
                }
                if (reader.Name == "starScore")
                {
                    // ls.starScore must already hold three entries, because it is filled by index.
                    ls.starScore[0] = int.Parse(reader.GetAttribute("star1"));
                    ls.starScore[1] = int.Parse(reader.GetAttribute("star2"));
                    ls.starScore[2] = int.Parse(reader.GetAttribute("star3"));
                }
                if (reader.Name == "isCapMission")
                {
                    ls.isCapMission = bool.Parse(reader.GetAttribute("value"));
                    // For a level that is not a cap mission, the cap attributes are skipped and
                    // capHasTop, randomCap and randomCapValue keep the values the new
                    // LevelSettings starts with.
                    if (ls.isCapMission)
                    {
                        ls.capHasTop[0] = bool.Parse(reader.GetAttribute("cap1"));
                        ls.capHasTop[1] = bool.Parse(reader.GetAttribute("cap2"));
                        ls.capHasTop[2] = bool.Parse(reader.GetAttribute("cap3"));
                        ls.capHasTop[3] = bool.Parse(reader.GetAttribute("cap4"));
                        ls.capHasTop[4] = bool.Parse(reader.GetAttribute("cap5"));
                        ls.randomCap = bool.Parse(reader.GetAttribute("randomCap"));
                        ls.randomCapValue = int.Parse(reader.GetAttribute("randomCapValue"));
                    }
                }
                if (reader.Name == "capScore")
                {
                    ls.capScores[0] = int.Parse(reader.GetAttribute("capScore_0"));
                    ls.capScores[1] = int.Parse(reader.GetAttribute("capScore_1"));
                    ls.capScores[2] = int.Parse(reader.GetAttribute("capScore_2"));
                    ls.capScores[3] = int.Parse(reader.GetAttribute("capScore_3"));
                    ls.capScores[4] = int.Parse(reader.GetAttribute("capScore_4"));
                }
                if (reader.Name == "isEnemyMission")
                {
                    ls.isEnemyMission = bool.Parse(reader.GetAttribute("value"));
                    if(ls.isEnemyMission)
                    {
                        if(reader.GetAttribute("enemyname")!=null)
                        {
                            ls.enemyName = reader.GetAttribute("enemyname");
                        }
                        
                        ls.enemyHealth = int.Parse(reader.GetAttribute("enemyHealth"));
                        ls.ballDamage = int.Parse(reader.GetAttribute("ballDamage"));
                    }
                }
				if (reader.Name == "isChipCollectMission")
				{
					ls.isChipCollectMission = bool.Parse(reader.GetAttribute("value"));
				}
				// This depends on isChipCollectMission having been read earlier in the file.
				// chiptocollect elements that come before it are ignored, and so are those in a
				// level where it is False.
				if (ls.isChipCollectMission && reader.Name == "chiptocollect")
				{
					collectChipSetting chipSettings = new collectChipSetting();
					chipSettings.nameChipToCollect = reader.GetAttribute("name");
					chipSettings.count = int.Parse(reader.GetAttribute("count"));
					ls.allChipToCollect.Add(chipSettings);
				}
				if (reader.Name == "isFruitMission")
				{
					ls.isFruitMission = bool.Parse(reader.GetAttribute("value"));
                    if(ls.isFruitMission)
                    {
						ls.fruitCount = int.Parse(reader.GetAttribute("fruitCount"));
                    }
				}
				if (reader.Name == "isScampMission")
                {
                    ls.isScampMission = bool.Parse(reader.GetAttribute("value"));
                }
				
				if (reader.Name == "group")
				{
                    groupSetting gs = new groupSetting();
                    gs.nameGroup = reader.GetAttribute("name");
                    // position has three components, while startPos and endPos are read as two.
                    // stringToVector2 takes the first two numbers even from a three-component
                    // string.
                    gs.posGroup = stringToVector3(reader.GetAttribute("position"));
					gs.isMoving = bool.Parse(reader.GetAttribute("isMoving"));
					if (gs.isMoving)
					{
						gs.startPos = stringToVector2(reader.GetAttribute("startPos"));
						gs.endPos = stringToVector2(reader.GetAttribute("endPos"));
						gs.moveSpeed = float.Parse(reader.GetAttribute("moveSpeed"));
					}
					ls.allGroup.Add(gs);
					
				}
				if (reader.Name == "chip")
				{
					chipSetting chipSettings = new chipSetting();
					chipSettings.nameChip = reader.GetAttribute("name");
					chipSettings.posChip = stringToVector3(reader.GetAttribute("position"));
					chipSettings.rotationChip = stringToVector3(reader.GetAttribute("rotation"));
                    chipSettings.groupname = reader.GetAttribute("group");
                    // randomGroup is optional, and a missing attribute gives -1.
                    if(reader.GetAttribute("randomGroup")!=null)
                    {
						chipSettings.randomGroup = int.Parse(reader.GetAttribute("randomGroup"));
						// Keeps TouchController.lastRandomGroup above every random group seen so
						// far. With groups 0 and 3 in the file, it ends at 4 or higher. The value
						// is only ever raised, so it carries over from one load to the next.
						if (TouchController.lastRandomGroup <=chipSettings.randomGroup)
						{
							TouchController.lastRandomGroup = chipSettings.randomGroup+1;
						}
                    }
                    else
                    {
                        chipSettings.randomGroup = -1;
                    }
					chipSettings.isMoving = bool.Parse(reader.GetAttribute("isMoving"));
					if (chipSettings.isMoving)
					{
                        chipSettings.startPos = stringToVector2(reader.GetAttribute("startPos"));
						chipSettings.endPos = stringToVector2(reader.GetAttribute("endPos"));
						chipSettings.moveSpeed = float.Parse(reader.GetAttribute("moveSpeed"));
					}
                    if(reader.GetAttribute("higth")!=null)
                    {
                        chipSettings.higth = int.Parse(reader.GetAttribute("higth"));
                    }

                    // This is a substring test, so any chip whose name contains teleportGem must
                    // carry exit1 and exit2; otherwise stringToVector3 is given null.
                    if(chipSettings.nameChip.Contains("teleportGem"))
                    {
						chipSettings.portalExit1 = stringToVector3(reader.GetAttribute("exit1"));
						chipSettings.portalExit2 = stringToVector3(reader.GetAttribute("exit2"));
                    }
                    if(chipSettings.nameChip.Contains("soap_gem") && reader.GetAttribute("scale")!=null)
                    {
                        chipSettings.scale = float.Parse(reader.GetAttribute("scale"));
                    }

					ls.allChip.Add(chipSettings);
				}
				if (reader.Name == "bost")
				{
					bostSettings bostSettings = new bostSettings();
					bostSettings.nameBoost = reader.GetAttribute("name");
                    bostSettings.posBost = stringToVector3(reader.GetAttribute("position"));
					ls.allBost.Add(bostSettings);
				}
				if (reader.Name == "scamp")
				{
					scumpSettings scumpSettings = new scumpSettings();
					scumpSettings.nameScump = reader.GetAttribute("name");
					scumpSettings.scoreValue = int.Parse(reader.GetAttribute("scores"));
                    scumpSettings.posScump = stringToVector3(reader.GetAttribute("pos"));
                    // A SuckerGem entry without suckerCount gets 4 suckers and rotation enabled.
                    // When suckerCount is present, canRotating must be present too.
                    if(scumpSettings.nameScump=="SuckerGem")
                    {
                        if(reader.GetAttribute("suckerCount")!=null)
                        {
                            scumpSettings.suckerCount = int.Parse(reader.GetAttribute("suckerCount"));
                            scumpSettings.canRotating = bool.Parse(reader.GetAttribute("canRotating"));
                        }
                        else
                        {
                            scumpSettings.suckerCount = 4;
                            scumpSettings.canRotating = true;
                        }
                    }

					ls.allScump.Add(scumpSettings);
                    
				}
                if (reader.Name == "reward")
                {
                    rewardSettings rewardSettings = new rewardSettings();
                    rewardSettings.type = reader.GetAttribute("type");
                    rewardSettings.value = int.Parse(reader.GetAttribute("value"));
                    
                    ls.allRewards.Add(rewardSettings);
                }
                    
            }
        }

        // Closing the reader here also releases the text it reads. LoadLevel(int) still closes its
        // StreamReader in a finally block for the case where parsing throws.
        reader.Close();
        return ls;
    }

    /// <summary>
    /// Writes every pattern in dic to pattern.xml as a patern element named by its key. Each chip
    /// keeps only its name, position and rotation; the other chipSetting fields are not stored.
    /// </summary>
    public static void SavePattern(Dictionary<string, List<chipSetting>> dic)
    {
		string pathToXML = string.Empty;
		if (!Directory.Exists(PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative))
		{
			Directory.CreateDirectory(PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative);
		}

		pathToXML = PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative + "pattern.xml";

		XmlWriterSettings xmlWriterSettinggs = new XmlWriterSettings
		{
			Encoding = Encoding.UTF8,
			NewLineChars = "\r\n",
			NewLineHandling = NewLineHandling.Replace,
			Indent = true,
			IndentChars = "\t",
		};

		XmlWriter xmlWriter = XmlWriter.Create(pathToXML, xmlWriterSettinggs);

        xmlWriter.WriteStartDocument();
        xmlWriter.WriteStartElement("patterns");

        foreach(string p in dic.Keys)
        {
			// The element name is spelled "patern", and LoadPattern matches that same spelling.
			xmlWriter.WriteStartElement("patern");

            xmlWriter.WriteAttributeString("namepattern",p);
			
			for (int i = 0; i < dic[p].Count; i++)
			{
				xmlWriter.WriteStartElement("chip");
				xmlWriter.WriteAttributeString("name", dic[p][i].nameChip);
				xmlWriter.WriteAttributeString("position", dic[p][i].posChip.ToString("F2"));
				xmlWriter.WriteAttributeString("rotation", dic[p][i].rotationChip.ToString("F2"));
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();
        }
        xmlWriter.WriteEndElement();
		xmlWriter.WriteEndDocument();
		xmlWriter.Close();
    }

    /// <summary>
    /// Returns a map from pattern name to chip list, or null when the Resources asset is missing.
    /// In the scene named generator it reads the file that SavePattern writes. In other scenes it
    /// loads the TextAsset copy kept under a Resources folder.
    /// </summary>
    public static Dictionary<string, List<chipSetting>> LoadPattern()
    {
        Dictionary<string, List<chipSetting>> loadingDict = new Dictionary<string, List<chipSetting>>();

		string pathToXML = string.Empty;

        StreamReader reader = null;
        StringReader stringReader = null;
        // Application.loadedLevelName holds the name of the current scene, which decides whether
        // the file is read from disk or from Resources.
        if(Application.loadedLevelName=="generator")
        {
            pathToXML = PathToResourcesFolderGenerator + "/" + PathToXMLFolder_relative + "pattern.xml";

            reader = new StreamReader(pathToXML);
        }
        else
        {
            pathToXML = PathToXMLFolder_relative + "pattern";

            object pattern = Resources.Load(pathToXML, typeof(TextAsset));
            if (pattern == null)
            {
                Debug.Log(string.Format("Can't find file '{0}'", pathToXML));
                return null;
            }

            TextAsset t = pattern as TextAsset;
            stringReader = new StringReader(t.text);
        }
        
		XmlTextReader xmlReader = null;

        if (reader != null)
        {
            xmlReader = new XmlTextReader(reader);
        }
        else
        {
            xmlReader = new XmlTextReader(stringReader);
        }
        xmlReader.XmlResolver = null;

        // lc and namePattern hold the pattern being read. Each patern start element replaces them,
        // and the matching end element commits the list.
        List<chipSetting> lc = new List<chipSetting>();
        string namePattern = string.Empty;

		while (xmlReader.Read())
		{
			if (xmlReader.NodeType == XmlNodeType.Element)
			{
                if(xmlReader.Name=="patern")
                {
                    lc = new List<chipSetting>();
                    namePattern = xmlReader.GetAttribute("namepattern");
                }

                if (xmlReader.Name == "chip")
				{
					chipSetting chipSettings = new chipSetting();
					chipSettings.nameChip = xmlReader.GetAttribute("name");
					chipSettings.posChip = stringToVector3(xmlReader.GetAttribute("position"));
					chipSettings.rotationChip = stringToVector3(xmlReader.GetAttribute("rotation"));
					lc.Add(chipSettings);
				}
            }

            // Patterns with no chips are skipped, and an empty <patern/> produces no EndElement
            // node at all. A repeated pattern name makes Dictionary.Add throw ArgumentException.
            if(xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "patern")
            {
                if(lc.Count>0)
                {
                    loadingDict.Add(namePattern, lc);
                }
            }
        }

		xmlReader.Close();
        return loadingDict;
    }

    /// <summary>
    /// Parses the "(x, y, z)" text that Vector3.ToString produces. Parentheses and spaces are
    /// removed and the rest is split on commas, so "(1.50, -2.00, 0.00)" gives 1.5, -2, 0. Fewer
    /// than three parts throws IndexOutOfRangeException, and null input throws when Replace is
    /// called.
    /// </summary>
    public static Vector3 stringToVector3(string str)
    {
        Vector3 r = new Vector3();

        str = str.Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ",string.Empty);

        string[] s = str.Split(',');

        r.x = float.Parse(s[0]);
        r.y = float.Parse(s[1]);
        r.z = float.Parse(s[2]);

        return r;
    }
	/// <summary>
	/// Parses two components the same way and ignores any third number; for example, "(1.00, 2.00,
	/// 3.00)" gives (1, 2).
	/// </summary>
	public static Vector2 stringToVector2(string str)
	{
        Vector2 r = new Vector2();

		str = str.Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty);

		string[] s = str.Split(',');

        r.x = float.Parse(s[0]);
        r.y = float.Parse(s[1]);

		return r;
	}
}
