/*
 * Sets the server URLs for the chosen build, then on Init fetches a version file, loads price and
 * level data from server asset bundles or bundled resources, and registers a uid if none is
 * stored. Versions are kept in static fields and PlayerPrefsX; each is raised only when the server
 * reports a higher number, and downloads are cached under that number. Awake must run before Init,
 * SendData or LoadData, because it sets the URLs they use. SendData posts saved progress as JSON
 * to the user URL for the uid, and LoadData reads it back into GlobalDataKeeper's levelStatus,
 * hightScore and countBosts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class Client : MonoBehaviour {
    
    /// <summary>
    /// Public and serialized, so a value set in the Inspector replaces this default; Awake reads it
    /// once to choose one of the four URL sets below.
    /// </summary>
    public BildVersion curVersion = BildVersion.QA1;

    public static Client runtime;

    public delegate void Callback_delegate();
    /// <summary>
    /// Raised once CoroutineInit has checked versions, loaded price and level data and registered
    /// if needed.
    /// </summary>
    public Callback_delegate versionChecked;
    /// <summary>
    /// Raised after every upload attempt, whether the request succeeded or failed.
    /// </summary>
    public Callback_delegate dataIsSend;

    public enum BildVersion { QA1, QA2, ST, PROD }

    static readonly string ServerAddressQA1 = "https://f2p-qa.game-server.example/PachinkoiOS1/www";
    static readonly string urlRegistrQA1 = "https://f2p-qa.game-server.example/PachinkoiOS1/www/index.php/register";
    static readonly string urlSaveLoadQA1 = "https://f2p-qa.game-server.example/PachinkoiOS1/www/index.php/user/";

    static readonly string ServerAddressQA2 = "https://f2p-qa.game-server.example/Pachinko2/www";
    static readonly string urlRegistrQA2 = "https://f2p-qa.game-server.example/Pachinko2/www/index.php/register";
    static readonly string urlSaveLoadQA2 = "https://f2p-qa.game-server.example/Pachinko2/www/index.php/user/";

    static readonly string ServerAddressStage = "https://f2p-st.game-server.example/Pachinko/www";
    static readonly string urlRegistrStage = "https://f2p-st.game-server.example/Pachinko/www/index.php/register";
    static readonly string urlSaveLoadStage = "https://f2p-st.game-server.example/Pachinko/www/index.php/user/";

    static readonly string ServerAddressProd = "https://f2p.game-server.example/Pachinko/www";
    static readonly string urlRegistrProd = "https://f2p.game-server.example/Pachinko/www/index.php/register";
    static readonly string urlSaveLoadProd = "https://f2p.game-server.example/Pachinko/www/index.php/user/";

    /// <summary>
    /// Appended to ServerAddress, these two give the version file URL, and VersionFolder alone
    /// prefixes every downloaded bundle and text file.
    /// </summary>
    public static readonly string VersionFolder = "/upload";
    public static readonly string VersionXml = "/version.txt";

    /// <summary>
    /// Static and empty until CoroutineInit or SendingData reads it from PlayerPrefsX or Registr
    /// receives it, so every instance sees the same value.
    /// </summary>
    static string uid = string.Empty;
    public static string UID {  get { return uid; } }
    string ServerAddress;
    string urlRegistr;
    string urlSaveLoad;
    

    /// <summary>
    /// A value of 0 means the bundled data is used; Init loads the stored values and CheckVersion
    /// only ever raises them.
    /// </summary>
    static int balanceVersion = 0;
    static int priceVersion = 0;
    static int localizationVersion = 0;

	void Awake () {
	    // Only the first instance to wake configures itself and becomes runtime; a later instance
	    // skips all of this, including PlayerPrefsX.Init.
	    if (runtime == null)
	    {
            if (curVersion == BildVersion.QA1)
            {
                ServerAddress = ServerAddressQA1;
                urlRegistr = urlRegistrQA1;
                urlSaveLoad = urlSaveLoadQA1;
                // Each build also sets the static api_key: the three test builds use api_keyOther
                // and only PROD uses api_keyProd.
                Kontagent.api_key = Kontagent.api_keyOther;
            }
            if (curVersion == BildVersion.QA2)
            {
                ServerAddress = ServerAddressQA2;
                urlRegistr = urlRegistrQA2;
                urlSaveLoad = urlSaveLoadQA2;
                Kontagent.api_key = Kontagent.api_keyOther;
            }
            if (curVersion == BildVersion.ST)
            {
                ServerAddress = ServerAddressStage;
                urlRegistr = urlRegistrStage;
                urlSaveLoad = urlSaveLoadStage;
                Kontagent.api_key = Kontagent.api_keyOther;
            }
            if (curVersion == BildVersion.PROD)
            {
                ServerAddress = ServerAddressProd;
                urlRegistr = urlRegistrProd;
                urlSaveLoad = urlSaveLoadProd;
                Kontagent.api_key = Kontagent.api_keyProd;
            }
	        runtime = this;
	         PlayerPrefsX.Init();
            
	    }
	}

    public void Init()
    {
        // These values must be loaded before CoroutineInit runs, because CheckVersion compares the
        // server's numbers against them.
        balanceVersion = PlayerPrefsX.GetInt("balanceVersion", 0);
        priceVersion = PlayerPrefsX.GetInt("priceVersion", 0);
        localizationVersion = PlayerPrefsX.GetInt("localizationVersion", 0);
        StartCoroutine(CoroutineInit());
    }

    IEnumerator CoroutineInit()
    {
        // Version checking, and with it the price and level loading, finishes before the uid is
        // looked at, so the callback fires only after all of it.
        yield return StartCoroutine(CheckVersion());
        uid = PlayerPrefsX.GetString("uid");
        if (string.IsNullOrEmpty(uid))
        {
            yield return StartCoroutine(Registr());
        }
        if (versionChecked!=null)
        {
            versionChecked();
        }
    }

    public void SendData()
    {
        StartCoroutine(CoroutineSendData());
    }

    IEnumerator CoroutineSendData()
    {
        yield return StartCoroutine(SendingData());
        if (dataIsSend != null)
        {
            dataIsSend();
        }
    }

    public IEnumerator Registr()
    {
        // A GET with no body; the reply is expected to be JSON holding a "uid" string.
        WWW req = new WWW(urlRegistr);
        yield return req;
        if (string.IsNullOrEmpty(req.error))
        {
            Hashtable rez = MiniJsonExtensions.hashtableFromJson(req.text);
            // Passing uid by ref writes the static field directly, so UID is set as soon as
            // parsing succeeds, before it is saved.
            if (PachinkoClientExtensions.tryGetStringValue(rez, "uid", ref uid))
            {
                PlayerPrefsX.SetString("uid", uid);
                // The install event is sent only when a new uid was obtained, not when
                // registration fails or the reply cannot be parsed.
                Kontagent.ApplicationInstal();
                Debug.Log(string.Format("{0}: {1}", "Regist success uid is - ", uid));
            }
            else
            {
                Debug.Log("Cant Parse UID - " + req.text);     
            }
        }
        else
        {
            Debug.LogError(string.Format("{0}: {1}", "Registr Fail ", req.error));
        }
    }

    public IEnumerator CheckVersion()
    {
      
        WWW www = new WWW(ServerAddress + VersionFolder + VersionXml);
        yield return www;
        // On a failed fetch the stored versions stay as they are, but price and levels are still
        // loaded below with those versions.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning ("Cant load version.txt from server " + www.error);
        }
        else
        {
            ByteReader br = new ByteReader(www.bytes);
            // The file must hold balanceVersion, priceVersion and localizationVersion as integers.
            // Example: stored balanceVersion 3 with server value 5 saves 5, and LoadBalane then
            // asks for the bundle under version 5; a server value of 2 leaves 3 in place.
            Dictionary<string, string> loaded = br.ReadDictionary();
            if (int.Parse(loaded["balanceVersion"])>balanceVersion)
            {
                balanceVersion = int.Parse(loaded["balanceVersion"]);
                // Unlike localization, this version is saved before any download; if the bundle
                // download then fails, the cache holds nothing under this version, so a later
                // start downloads again.
                PlayerPrefsX.SetInt("balanceVersion", balanceVersion);
            }
            if (int.Parse(loaded["priceVersion"]) > priceVersion)
            {
                priceVersion = int.Parse(loaded["priceVersion"]);
                PlayerPrefsX.SetInt("priceVersion", priceVersion);
            }
            if (int.Parse(loaded["localizationVersion"]) > localizationVersion)
            {
                localizationVersion = int.Parse(loaded["localizationVersion"]);
                // The raised version is stored once the file is written, so a failed download is
                // fetched again at the next start.
                yield return StartCoroutine(LoadLocalization());
            }
        }
        // Price is loaded before levels, and both run on every CheckVersion whether or not the
        // version file arrived.
        yield return StartCoroutine(LoadPrice());
        yield return StartCoroutine(LoadBalane());
    }

    /// <summary>
    /// Version 0 reads levels from Resources; any other value is used as the cache version, so
    /// raising it forces a fresh download of Level.unity3d. On a download error the levels are read
    /// from Resources.
    /// </summary>
    IEnumerator LoadBalane()
    {
        string url = string.Empty;
        if (balanceVersion==0)
        {
            GlobalDataKeeper.SetLevels(Resources.LoadAll("LevelsXML"));
            yield break;
        }
        else
        {
            url = ServerAddress + VersionFolder + @"/Level.unity3d";
            WWW www = WWW.LoadFromCacheOrDownload(url, balanceVersion);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                AssetBundle bundle = www.assetBundle;
                // Every asset in the bundle is passed on as level data, not only those with a
                // particular name.
                Object[] levels = bundle.LoadAll();
                GlobalDataKeeper.SetLevels(levels);
                // Passing false frees the bundle while keeping the objects already loaded from it,
                // which GlobalDataKeeper still holds.
                bundle.Unload(false);
            }
            else
            {
                GlobalDataKeeper.SetLevels(Resources.LoadAll("LevelsXML"));
            }
        }
    }

    /// <summary>
    /// Same scheme as the balance data: version 0 reads the bundled Item/item asset, otherwise
    /// Price.unity3d is cached under priceVersion, and the bundled asset is read on a download error.
    /// </summary>
    IEnumerator LoadPrice()
    {
        string url = string.Empty;
        if (priceVersion == 0)
        {
            ReadBuyableItems(Resources.Load("Item/item"));
            yield break;
        }
        else
        {
            url = ServerAddress + VersionFolder + @"/Price.unity3d";
            WWW www = WWW.LoadFromCacheOrDownload(url, priceVersion);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                AssetBundle bundle = www.assetBundle;
                // The asset must be named item and be a TextAsset, because ReadBuyableItems casts
                // it to one.
                Object price = bundle.Load("item");
                ReadBuyableItems(price);
                bundle.Unload(false);
            }
            else
            {
                ReadBuyableItems(Resources.Load("Item/item"));
            }
        }
    }

    IEnumerator LoadLocalization()
    {
        Debug.Log(localizationVersion);
        string url = string.Empty;
        // Version 0 never downloads.
        if (localizationVersion != 0)
        {
            url = ServerAddress + VersionFolder + @"/English.txt";
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                NGUIDebug.Log(Application.persistentDataPath);
                // Any English.txt from an earlier download is overwritten.
                File.WriteAllText(Application.persistentDataPath + "/English.txt", www.text);
                PlayerPrefsX.SetInt("localizationVersion", localizationVersion);
            }
        }
    }

    /// <summary>
    /// Parses price XML in which each Type element becomes one BuyableItem, and passes the whole
    /// list to GlobalDataKeeper in file order. Other elements are skipped.
    /// </summary>
    void ReadBuyableItems(Object obj)
    {
        StringReader stringReader = null;
        TextAsset ta = obj as TextAsset;
        stringReader = new StringReader(ta.text);
        XmlTextReader textReader = null;
        textReader = new XmlTextReader(stringReader);
        // With no resolver, external references in the XML are not fetched.
        textReader.XmlResolver = null;
        List<BuyableItem> itemBuy = new List<BuyableItem>();
        while (textReader.Read())
        {
            if (textReader.NodeType == XmlNodeType.Element)
            {
                if (textReader.Name == "Type")
                {
                    BuyableItem item = new BuyableItem();
                    item.count = int.Parse(textReader.GetAttribute("count"));
                    // Invariant culture makes a price such as 1.99 parse the same way on devices
                    // whose locale uses a decimal comma.
                    item.price = float.Parse(textReader.GetAttribute("price"), System.Globalization.CultureInfo.InvariantCulture);
                    item.bonusGold = int.Parse(textReader.GetAttribute("bonusGold"));
                    // The name attribute must spell a Type member exactly, for example
                    // FreezingBomb, since Enum.Parse is called without ignoring case.
                    item.type = (BuyableItem.Type)System.Enum.Parse(typeof(BuyableItem.Type), textReader.GetAttribute("name"));
                    itemBuy.Add(item);
                }
            }
        }
        textReader.Close();
        GlobalDataKeeper.SetBuyebleItem(itemBuy);
    }


    /// <summary>
    /// When no uid is stored yet, registration runs first, so the upload goes to the new uid.
    /// </summary>
    public IEnumerator SendingData()
    {
        WWWForm form = new WWWForm();
        // Progress is read before any registration, so the data sent is whatever PlayerPrefsX held
        // when the upload started.
        Hashtable input = PlayerPrefsX.GetData();
        uid = PlayerPrefsX.GetString("uid");
        if (string.IsNullOrEmpty(uid))
        {
            yield return StartCoroutine(Registr());
        }
        if (input != null)
        {                       
            form.AddField("data", MiniJsonExtensions.toJson(input));
        }
        else
        {
            // With no stored data the literal text null is sent in place of a JSON object.
            form.AddField("data", "null");
        }
     
        // Passing a form makes this a POST to the user URL with the uid appended, the same URL
        // that LoadData reads with a GET.
        WWW req = new WWW(urlSaveLoad + uid, form);
        yield return req;
        if (string.IsNullOrEmpty(req.error))
        {
            Debug.Log(string.Format("Data is Send ", req.error));
        }
        else
        {
            Debug.LogError(string.Format("{0}: {1}", "Login()", req.error));
        }
    }

    public IEnumerator LoadData()
    {
        // Uses the uid already in the static field; it is set only after CoroutineInit or
        // SendingData has run.
        WWW req = new WWW(urlSaveLoad + uid);
        yield return req;
        if (string.IsNullOrEmpty(req.error))
        {
            
            Hashtable rez = MiniJsonExtensions.hashtableFromJson(req.text);
            string data = string.Empty;
            if (PachinkoClientExtensions.tryGetStringValue(rez, "data", ref data))
            {
                // The stored progress comes back with its quotes as the &#x0022; entity, so they
                // are restored before the text is parsed as JSON.
                data =   data.Replace("&#x0022;", "\"");
                Hashtable progress = MiniJsonExtensions.hashtableFromJson(data);
                foreach (DictionaryEntry entry in progress)
                {
                    string key = System.Convert.ToString(entry.Key);
                    string val = System.Convert.ToString(entry.Value);
                    // A key containing lvl holds "status,score" for one level. Example: lvl7 with
                    // 2,1500 sets levelStatus[7] to 2 and hightScore[7] to 1500, but only if level
                    // 7 is already in levelStatus.
                    if (key.Contains("lvl"))
                    {
                        int lvl;
                        if (int.TryParse(key.Replace("lvl", string.Empty), out lvl))
                        {
                            string[] separate = val.Split(',');
                            int status;
                            int score;
                            if (int.TryParse(separate[0], out status) && int.TryParse(separate[1], out score))
                            {
                                if (GlobalDataKeeper.runtime.levelStatus.ContainsKey(lvl))
                                {
                                    GlobalDataKeeper.runtime.levelStatus[lvl] = status;
                                    GlobalDataKeeper.runtime.hightScore[lvl] = score;
                                }
                                else
                                {
                                    Debug.Log("Key not Found " + lvl + " levelStatus");
                                }
                            }
                        }
                    }
                    else
                    {
                        int bnum;
                        // A key containing bost maps a number to a count, for example bost3 with 4
                        // sets countBosts[3] to 4; keys that match neither pattern are ignored.
                        if (key.Contains("bost"))
                        {
                            int bcount;
                            if (int.TryParse(key.Replace("bost", string.Empty), out bnum) && int.TryParse(val, out bcount))
                            {
                                GlobalDataKeeper.runtime.countBosts[bnum] = bcount;
                            }
                        }
                    }
                }
            }
        }
    }
}
