// Stand-in for the MiniJSON script (a global class): jsonDecode gives objects as Hashtable, arrays as ArrayList,
// numbers as double, and null for text that is not JSON; jsonEncode writes Hashtable/IDictionary, IList, strings,
// numbers and bools. Parsing and string escaping are System.Text.Json's.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}
		catch (JsonException) { return null; }
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (var p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object json)
	{
		var sb = new StringBuilder();
		Write(json, sb);
		return sb.ToString();
	}

	static void Write(object v, StringBuilder sb)
	{
		if (v == null) sb.Append("null");
		else if (v is string || v is char || v is System.Enum) sb.Append(JsonSerializer.Serialize(v.ToString()));
		else if (v is bool) sb.Append((bool)v ? "true" : "false");
		else if (v is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry p in (IDictionary)v)
			{
				if (!first) sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(p.Key.ToString())).Append(':');
				Write(p.Value, sb);
			}
			sb.Append('}');
		}
		else if (v is IList)
		{
			sb.Append('[');
			bool first = true;
			foreach (var item in (IList)v)
			{
				if (!first) sb.Append(',');
				first = false;
				Write(item, sb);
			}
			sb.Append(']');
		}
		else if (v is System.IConvertible) sb.Append(System.Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		else sb.Append(JsonSerializer.Serialize(v.ToString()));
	}
}
