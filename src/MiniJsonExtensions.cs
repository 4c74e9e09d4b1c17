/*
 * Extension methods over MiniJSON for turning JSON text into Hashtable or ArrayList and back. The
 * decoders cast with as, so they return null when the top-level JSON value is not of the requested
 * collection type.
 */
using System.Collections;

using System.Collections.Generic;


 

 

 

/// <summary>

/// Extension helpers that encode and decode JSON strings.
/// </summary>

public static class MiniJsonExtensions {

    public static System.Collections.Hashtable hashtableFromJson(this string json) {
        return MiniJSON.jsonDecode(json) as System.Collections.Hashtable;
    }

    public static System.Collections.ArrayList arrayListFromJson (this string json)
    {
        return MiniJSON.jsonDecode(json) as System.Collections.ArrayList;
    }

    /// <summary>
    /// Encodes a string-to-string dictionary with MiniJSON's general encoder.
    /// </summary>
    public static string toJson (this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static string toJson (this Hashtable obj)
    {
        return MiniJSON.jsonEncode(obj);
    }
}
