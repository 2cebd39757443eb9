/*
 * Converts between JSON text and Hashtable/ArrayList trees using System.Text.Json. JsonDecode
 * parses into a JsonDocument and walks it recursively with toObject. JsonEncode writes a Hashtable
 * recursively with write into a UTF-8 buffer and returns the buffer as a string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// JSON の変換
/// オブジェクト→Hashtable、配列→ArrayList、文字列→string、整数→long、小数→double、真偽→bool、null→null
/// </summary>
public class JSON
{
	/// <summary>
	/// JSON 文字列を変換する(JSON でなければ null)
	/// </summary>
	public static object JsonDecode(string json)
	{
		// Null or empty input and malformed JSON both return null, the same as a literal null
		// document.
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}

		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				// Values are copied out before the document is disposed.
				return toObject(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object toObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated property name keeps its last value.
					table[property.Name] = toObject(property.Value);
				}
				return table;

			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(toObject(item));
				}
				return list;

			case JsonValueKind.String:
				return element.GetString();

			case JsonValueKind.Number:
				long l;
				// Integers that fit in a long stay exact; e.g. 42 gives long 42, and 1.5 gives
				// double 1.5.
				if (element.TryGetInt64(out l))
				{
					return l;
				}
				return element.GetDouble();

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
		}
	}

	/// <summary>
	/// Hashtable を JSON 文字列にする
	/// </summary>
	public static string JsonEncode(Hashtable table)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				// Disposing the writer flushes it before the stream is read.
				write(writer, table);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static void write(Utf8JsonWriter writer, object value)
	{
		// The order of checks matters: string and dictionaries come before IEnumerable, and bool,
		// enums and floating types come before IConvertible, since each of those also matches the
		// later test.
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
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
				writer.WritePropertyName(entry.Key.ToString());
				write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				write(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value is Enum)
		{
			// Enums go out by name, e.g. a value named NONE becomes the string "NONE".
			writer.WriteStringValue(value.ToString());
		}
		else if (value is double || value is float || value is decimal)
		{
			// Fractions keep their value; taken by the IConvertible branch, 1.5 would become 2.
			writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}
		else if (value is IConvertible)
		{
			// Other convertible values, such as int or long, are written as whole numbers.
			writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}
}
