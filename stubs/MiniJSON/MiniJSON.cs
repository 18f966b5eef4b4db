// Stand-in for the global MiniJSON class (Prime31's MiniJSON): objects decode to Hashtable, arrays to ArrayList, numbers to double.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	private static readonly JsonDocumentOptions _options = new JsonDocumentOptions
	{
		AllowTrailingCommas = true,
		CommentHandling = JsonCommentHandling.Skip
	};

	// Hashtable / ArrayList / string / double / bool / null; null too when the text is not JSON.
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json, _options))
			{
				return _Convert(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	// Text of the value, or null if it holds something JSON cannot say.
	public static string jsonEncode(object json)
	{
		MemoryStream stream = new MemoryStream();
		using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
		{
			if (!_Write(writer, json))
			{
				return null;
			}
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static object _Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = _Convert(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(_Convert(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static bool _Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string || value is char)
		{
			writer.WriteStringValue(value.ToString());
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				if (!_Write(writer, entry.Value))
				{
					return false;
				}
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				if (!_Write(writer, item))
				{
					return false;
				}
			}
			writer.WriteEndArray();
		}
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong)
		{
			writer.WriteNumberValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
		}
		else if (value is float)
		{
			float single = (float)value;
			if (float.IsNaN(single) || float.IsInfinity(single))
			{
				return false;
			}
			writer.WriteNumberValue(single);
		}
		else if (value is double || value is decimal)
		{
			double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (double.IsNaN(number) || double.IsInfinity(number))
			{
				return false;
			}
			writer.WriteNumberValue(number);
		}
		else if (value is Enum)
		{
			writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
		return true;
	}
}
