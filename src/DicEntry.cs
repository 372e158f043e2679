using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// One node of the data tree read from JSON: an object (d), an array (l), a string (s), a bool (b)
/// or a number (f and i). type tells which one the entry holds.
/// </summary>
public class DicEntry
{
	public enum EntryType { Dictionary, List, String, Bool, Int, Float }

	public EntryType type;
	public Dictionary<string, DicEntry> d;
	public List<DicEntry> l;
	public string s;
	public bool b;
	public int i;
	public float f;

	public DicEntry(string aValue) {
		type = EntryType.String;
		s = aValue;
	}

	public DicEntry(int aValue) {
		type = EntryType.Int;
		i = aValue;
		f = aValue;
	}

	public DicEntry(float aValue) {
		type = EntryType.Float;
		f = aValue;
		i = (int)aValue;
	}

	public DicEntry(bool aValue) {
		type = EntryType.Bool;
		b = aValue;
	}

	public DicEntry(List<DicEntry> aValue) {
		type = EntryType.List;
		l = aValue;
	}

	public DicEntry(Dictionary<string, DicEntry> aValue) {
		type = EntryType.Dictionary;
		d = aValue;
	}

	/// <summary>
	/// Reads a JSON file whose root is an object.
	/// </summary>
	public static Dictionary<string, DicEntry> LoadFile(string aPath) {
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(aPath))) {
			return FromJson(doc.RootElement).d;
		}
	}

	public static DicEntry FromJson(JsonElement aElement) {
		switch (aElement.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, DicEntry> dic = new Dictionary<string, DicEntry>();
				foreach (JsonProperty prop in aElement.EnumerateObject()) {
					dic[prop.Name] = FromJson(prop.Value);
				}
				return new DicEntry(dic);
			case JsonValueKind.Array:
				List<DicEntry> list = new List<DicEntry>();
				foreach (JsonElement item in aElement.EnumerateArray()) {
					list.Add(FromJson(item));
				}
				return new DicEntry(list);
			case JsonValueKind.String:
				return new DicEntry(aElement.GetString());
			case JsonValueKind.True:
				return new DicEntry(true);
			case JsonValueKind.False:
				return new DicEntry(false);
			case JsonValueKind.Number:
				int intValue;
				if (aElement.TryGetInt32(out intValue)) {
					return new DicEntry(intValue);
				}
				return new DicEntry(aElement.GetSingle());
			default:
				return new DicEntry(string.Empty);
		}
	}

	/// <summary>
	/// Writes the entry back as JSON. Int entries write i and float entries write f, so the code
	/// must change the field that matches the type (as GameData does with .i).
	/// </summary>
	public void WriteJson(Utf8JsonWriter aWriter) {
		switch (type) {
			case EntryType.Dictionary:
				aWriter.WriteStartObject();
				foreach (KeyValuePair<string, DicEntry> pair in d) {
					aWriter.WritePropertyName(pair.Key);
					pair.Value.WriteJson(aWriter);
				}
				aWriter.WriteEndObject();
				break;
			case EntryType.List:
				aWriter.WriteStartArray();
				foreach (DicEntry item in l) {
					item.WriteJson(aWriter);
				}
				aWriter.WriteEndArray();
				break;
			case EntryType.String:
				aWriter.WriteStringValue(s);
				break;
			case EntryType.Bool:
				aWriter.WriteBooleanValue(b);
				break;
			case EntryType.Int:
				aWriter.WriteNumberValue(i);
				break;
			case EntryType.Float:
				aWriter.WriteNumberValue(f);
				break;
		}
	}
}
