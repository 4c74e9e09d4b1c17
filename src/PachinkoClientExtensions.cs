using System.Collections;

/// <summary>
/// Reading helpers for the server's decoded JSON tables.
/// </summary>
public static class PachinkoClientExtensions
{
	/// <summary>
	/// Gives the key's value as text; false (value untouched) when the table is null or the key is
	/// missing or null.
	/// </summary>
	public static bool tryGetStringValue(Hashtable table, string key, ref string value)
	{
		if (table == null || !table.ContainsKey(key) || table[key] == null)
			return false;
		value = System.Convert.ToString(table[key], System.Globalization.CultureInfo.InvariantCulture);
		return true;
	}
}
