// Stand-in for the MiniJSON reader: decodes JSON text through LitJson into Hashtable, ArrayList,
// double, bool, string and null, the shapes the game's readers expect.
using System.Collections;
using LitJson;

public static class MiniJSON
{
	/// <summary>The decoded value, or null when the text is not valid JSON.</summary>
	public static object jsonDecode(string json)
	{
		try { return Convert(JsonMapper.ToObject(json)); }
		catch (JsonException) { return null; }
	}

	static object Convert(JsonData data)
	{
		if (data == null) return null;
		if (data.IsObject)
		{
			var table = new Hashtable();
			foreach (string key in data.Keys) table[key] = Convert(data[key]);
			return table;
		}
		if (data.IsArray)
		{
			var list = new ArrayList();
			foreach (JsonData item in data) list.Add(Convert(item));
			return list;
		}
		if (data.IsBoolean) return (bool)data;
		if (data.IsString) return (string)data;
		if (data.IsInt) return (double)(int)data;
		if (data.IsLong) return (double)(long)data;
		if (data.IsDouble) return (double)data;
		return null;
	}
}
