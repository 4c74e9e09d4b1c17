/*
 * Sends analytics events as HTTP GET requests to a fixed REST endpoint, building each request as a
 * URL and firing it on its own new thread. Every URL embeds the static api_key and Client.UID, so
 * api_key has to be assigned before any call; a null key just drops out of the concatenated
 * string. Event calls go through SendEvent, which appends a Base64 JSON blob of player state
 * chosen by DataType and sends nothing while GlobalDataKeeper.runtime is null. Callers get no
 * result back, and network errors are swallowed on the worker thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;

public class Kontagent
{
    private static readonly string baseHttp = "http://";
    private static readonly string baseApiUrl = "api.geo.kontagent.net/api/v1/";
    public static readonly string api_keyOther = "YOUR_KONTAGENT_API_KEY_OTHER";
    public static readonly string api_keyProd = "YOUR_KONTAGENT_API_KEY_PROD";
    /// <summary>
    /// Set outside this class. Every URL places it between the base path and the endpoint name.
    /// </summary>
    public static string api_key;

    public static void ApplicationInstal()
    {
        // The apa endpoint carries only the session id s and the Unix timestamp ts.
        string url = baseHttp + baseApiUrl + api_key + "/apa/?s=" + Client.UID + "&ts=" + eposhTime;
        StartNewThreed(url);
    }

    public static void MonetizationTrack(float value)
    {
        // Multiplies by 100, so 2.5 is sent as 250. Invariant culture keeps '.' as the decimal
        // separator whatever the device locale.
        float val = value * 100;
        string url = baseHttp + baseApiUrl + api_key + "/mtu/?s=" + Client.UID + "&v=" + val.ToString(System.Globalization.CultureInfo.InvariantCulture);
        StartNewThreed(url);
    }


    public static void ApplicationStart()
    {
        var myProps = new Hashtable();
        myProps["version"] = OptionsWindow.version;
        // The cpu endpoint sends the application version as v_maj alongside s and ts.
        string url = baseHttp + baseApiUrl + api_key + "/cpu/?s=" + Client.UID + "&ts=" + eposhTime + "&v_maj=" + OptionsWindow.version;
        StartNewThreed(url);
    }

    private static int eposhTime
    {
        // Whole seconds since the Unix epoch; the int cast truncates, so 90.7 elapsed seconds
        // become 90.
        get { return (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds); }
    }

    public static void LogEvent(string EventName)
    {
        // A plain event with name n and no st1/st2/st3 fields, sent with the simple set of extra
        // data.
        string PostFix = string.Format("s={0}&n={1}&ts={2}", Client.UID, EventName, eposhTime);
        SendEvent(PostFix, DataType.simple);
    }

    /// <summary>
    /// Maps each Subtype to the st1/st2/st3 query fragment appended after n. Every enum member has
    /// an entry, and many members share an identical fragment.
    /// </summary>
    static Dictionary<Subtype, string> EventHierarchy = new Dictionary<Subtype, string>()
    {
        { Subtype.eco_plus_five_lives, "&st1=economy&st2=premium_currency_spend&st3=pre_level"},
        { Subtype.eco_buy_fire_boost, "&st1=economy&st2=premium_currency_spend&st3=pre_level" },
        { Subtype.eco_buy_bigball_boost, "&st1=economy&st2=premium_currency_spend&st3=pre_level" },
        { Subtype.eco_buy_score_boost, "&st1=economy&st2=premium_currency_spend&st3=pre_level" },
        { Subtype.eco_buy_freeball_boost, "&st1=economy&st2=premium_currency_spend&st3=pre_level" },
        { Subtype.eco_buy_busket_boost, "&st1=economy&st2=premium_currency_spend&st3=pre_level" },
        { Subtype.eco_buy_powershot_boost, "&st1=economy&st2=premium_currency_spend&st3=on_level" },
        { Subtype.eco_buy_aim_boost, "&st1=economy&st2=premium_currency_spend&st3=on_level" },
        { Subtype.eco_buy_deactivation_boost, "&st1=economy&st2=premium_currency_spend&st3=on_level" },
        { Subtype.eco_buy_balls, "&st1=economy&st2=premium_currency_spend&st3=after_level" },
        { Subtype.eco_tier_1, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.eco_tier_2, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.eco_tier_3, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.eco_tier_4, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.eco_tier_5, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.eco_tier_6, "&st1=economy&st2=premium_currency_collect&st3=store" },
        { Subtype.st_level_begin, "&st1=story&st2=level_begin" },
        { Subtype.st_level_complete, "&st1=story&st2=level_complete&st3=Complete"},
        { Subtype.st_level_complete_1_star, "&st1=story&st2=level_complete&st3=Complete_1_star"},
        { Subtype.st_level_complete_2_star, "&st1=story&st2=level_complete&st3=Complete_2_star" },
        { Subtype.st_level_complete_3_star, "&st1=story&st2=level_complete&st3=Complete_3_star" },
        { Subtype.st_level_fail, "&st1=story&st2=level_fail"},
        { Subtype.st_stargates, "&st1=story&st2=stargates" },
        { Subtype.st_level_leave, "&st1=story&st2=level_leave" },
        { Subtype.it_fire_boost_collect, "&st1=items&st2=item_added&st3=collect"},
        { Subtype.it_bigball_boost_collect, "&st1=items&st2=item_added&st3=collect"},
        { Subtype.it_score_boost_collect, "&st1=items&st2=item_added&st3=collect"},
        { Subtype.it_freeball_boost_collect, "&st1=items&st2=item_added&st3=collect"},
        { Subtype.it_busket_boost_collect, "&st1=items&st2=item_added&st3=collect"},
        { Subtype.it_plus_five_lives, "&st1=items&st2=item_added&st3=buy"},
        { Subtype.it_buy_fire_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_bigball_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_score_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_freeball_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_busket_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_powershot_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_aim_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_buy_deactivation_boost, "&st1=items&st2=item_added&st3=buy" },
        { Subtype.it_tier_1, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_tier_2, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_tier_3, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_tier_4, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_tier_5, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_tier_6, "&st1=items&st2=item_added&st3=currency" },
        { Subtype.it_fire_boost_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_bigball_boost_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_score_boost_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_freeball_boost_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_busket_boost_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_powershot_boost_used, "&st1=items&st2=item_removed&st3=used" },
        { Subtype.it_aim_boost_used, "&st1=items&st2=item_removed&st3=used" },
        { Subtype.it_deactivation_boost_used, "&st1=items&st2=item_removed&st3=used" },
        { Subtype.it_currency_used, "&st1=items&st2=item_removed&st3=used"},
        { Subtype.it_life_lost, "&st1=items&st2=item_removed&st3=lost"}

    };

    /// <summary>
    /// Enum order matters to nothing here; lookups go through EventHierarchy.
    /// </summary>
    public enum Subtype
    {
        eco_plus_five_lives,
        eco_buy_fire_boost,
        eco_buy_bigball_boost,
        eco_buy_score_boost,
        eco_buy_freeball_boost,
        eco_buy_busket_boost,
        eco_buy_powershot_boost,
        eco_buy_aim_boost,
        eco_buy_deactivation_boost,
        eco_buy_balls,
        eco_tier_1,
        eco_tier_2,
        eco_tier_3,
        eco_tier_4,
        eco_tier_5,
        eco_tier_6,
        st_level_begin,
        st_level_complete,
        st_level_complete_1_star,
        st_level_complete_2_star,
        st_level_complete_3_star,
        st_level_fail,
        st_level_leave,
        st_stargates,
        it_fire_boost_collect,
        it_bigball_boost_collect,
        it_score_boost_collect,
        it_freeball_boost_collect,
        it_busket_boost_collect,
        it_plus_five_lives,
        it_buy_fire_boost,
        it_buy_bigball_boost,
        it_buy_score_boost,
        it_buy_freeball_boost,
        it_buy_busket_boost,
        it_buy_powershot_boost,
        it_buy_aim_boost,
        it_buy_deactivation_boost,
        it_tier_1,
        it_tier_2,
        it_tier_3,
        it_tier_4,
        it_tier_5,
        it_tier_6,
        it_fire_boost_used,
        it_bigball_boost_used,
        it_score_boost_used,
        it_freeball_boost_used,
        it_busket_boost_used,
        it_powershot_boost_used,
        it_aim_boost_used,
        it_deactivation_boost_used,
        it_currency_used,
        it_life_lost
    }

    public static void LogEvent(Subtype type, string EventName)
    {
        string PostFix = string.Format("s={0}&n={1}&ts={2}", Client.UID, EventName, eposhTime);
        // A subtype without an entry would make this overload send nothing at all.
        if (EventHierarchy.ContainsKey(type))
        {
            SendEvent(PostFix + EventHierarchy[type], DataType.simple);
        }

    }

    public enum DataType
    {
        simple,
        level,
        bost
    }

    public static void LogEvent(Subtype type, string EventName, DataType dataType)
    {
        // Same as the two-argument overload, except the caller chooses which player state goes
        // into the data parameter.
        string PostFix = string.Format("s={0}&n={1}&ts={2}", Client.UID, EventName, eposhTime);
        if (EventHierarchy.ContainsKey(type))
        {
            SendEvent(PostFix + EventHierarchy[type], dataType);
        }

    }

    public static void LogEvent(string EventName, int val)
    {
        // Appends the integer as v after ts; there are no subtype fields.
        string PostFix = string.Format("s={0}&n={1}&ts={2}&v={3}", Client.UID, EventName, eposhTime, val);
        SendEvent(PostFix, DataType.simple);
    }

    private static void SendEvent(string postFix, DataType dataType)
    {
        // Checking runtime first matters because the level and bost branches of GetAditionalData
        // dereference GlobalDataKeeper.runtime.
        if (GlobalDataKeeper.runtime != null)
        {
            // The query is postFix followed by the data parameter, giving s, n, ts, any st fields,
            // then data.
            string url = baseHttp + baseApiUrl + api_key + "/evt/?" + postFix + GetAditionalData(dataType);
            StartNewThreed(url);
        }
    }

    static string GetAditionalData(DataType type)
    {
        string aditionalData = string.Empty;

        // These keys go into every DataType. The level type adds progress and star totals, and
        // bost adds one entry per boost count.
        Hashtable myLevelProps = new Hashtable();

        myLevelProps["version"] = OptionsWindow.version;
        myLevelProps["s"] = Client.UID;
        myLevelProps["gold"] = GlobalDataKeeper.goldCount;
        myLevelProps["lives"] = GlobalDataKeeper.lifeCount;
        // monetized is always sent as the string "true", whatever the player's purchases.
        myLevelProps["monetized"] = "true";

        if (type == DataType.level)
        {
            myLevelProps["highest_level"] = GlobalDataKeeper.openedLevel;
            myLevelProps["levels_completed"] = GlobalDataKeeper.totalLevel;
            myLevelProps["total_stars"] = GlobalDataKeeper.starsCount;
            // Indexes levelStatus by curLevel, so that index must be valid whenever a level-type
            // event is sent.
            myLevelProps["curent_stars"] = GlobalDataKeeper.runtime.levelStatus[GlobalDataKeeper.curLevel];

        }

        if (type == DataType.bost)
        {
            int countbosts = GlobalDataKeeper.runtime.countBosts.Length;

            for (int i = 0; i < countbosts; i++)
            {
                // Each array index is cast to GlobalDataKeeper.BoostType to form the key, so
                // countBosts is read in the enum's order: index 0 pairs with the enum member whose
                // value is 0.
                myLevelProps[(GlobalDataKeeper.BoostType)i] = GlobalDataKeeper.runtime.countBosts[i];
            }

        }

        

        // Base64 keeps JSON characters such as quotes and braces out of the raw query; its '+', '/'
        // and '=' are URL-encoded.
        aditionalData = "&data=" + Uri.EscapeDataString(Convert.ToBase64String(Encoding.ASCII.GetBytes(myLevelProps.toJson())));

        // Encoding.ASCII replaces any non-ASCII character in the JSON with '?' before the Base64
        // step.
        return aditionalData;
    }

    private static void StartNewThreed(string url)
    {
        // Each request gets a fresh thread, and the URL is passed through Thread.Start(object);
        // the caller never waits for it.
        new System.Threading.Thread(SendStatistics).Start(url);
    }

    private static void SendStatistics(object url)
    {


        try
        {
            // The response is requested only to complete the call; its content is never read.
            WebRequest.Create((string)url).GetResponse();
        }
        catch (WebException)
        {

            // A WebException, such as an unreachable host or an error status, ends the thread
            // quietly with no retry.
            return;
        }

    }

    public static void TrackingSessionLength()
    {
        string PostFix = string.Format("s={0}&ts={1}", Client.UID, eposhTime);
        // The pgr endpoint gets only s and ts, without the data blob that SendEvent adds.
        string url = baseHttp + baseApiUrl + api_key + "/pgr/?" + PostFix;
        StartNewThreed(url);
    }
}
