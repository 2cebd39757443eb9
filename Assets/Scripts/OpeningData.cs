/*
 * Loads the opening text resource, decodes it as JSON and keeps the description text and the list
 * of talk lines in static fields, which the register screens then read by index. init must run
 * before any getter, because until then the static fields are unset. A missing resource or a
 * failed decode is only logged and leaves the fields as they were.
 */
using UnityEngine;
using System.Collections;

public class OpeningData : MonoBehaviour
{
	public enum SubCharaType
	{
		CATHARINE = 0,
		JEANBABA
	}

	public class OPData
	{
		public SubCharaType type;
		public string word;
	}

	private static string _description_text;
	private static OPData[] _opening_data;

	public static int Length()
	{
		return _opening_data.Length;
	}

	/// <summary>
	/// Stops silently when the resource is missing or did not decode to a Hashtable, so the getters
	/// still see whatever the fields held before.
	/// </summary>
	public static void init()
	{
		Hashtable tables = _getOpeningDataFromTextAsset();
		if (tables == null) return;
		_setData(tables);
	}

	private static void _setData(Hashtable data)
	{
		if (!data.ContainsKey("opening"))
		{
			LHDebug.Log("opening data not found...");
			return;
		}

		Hashtable table = data["opening"] as Hashtable;
		setDescriptionData(table["description"] as Hashtable);
		setTalkData(table["talk"] as ArrayList);
	}

	public static OPData getDataFromIdx(int index)
	{
		return _opening_data[index];
	}

	public static string getDescription()
	{
		return _description_text;
	}

	private static void setDescriptionData(Hashtable data)
	{
		_description_text = data["text"].ToString();
	}

	private static void setTalkData(ArrayList data)
	{
		int num = data.Count;
		_opening_data = new OPData[num];

		for (int i = 0; i < num; ++i)
		{
			_opening_data[i] = new OPData();
			Hashtable table = data[i] as Hashtable;
			// Only the exact chara string compared here maps to CATHARINE; every other value,
			// including the same name in different casing, becomes JEANBABA.
			_opening_data[i].type = (table["chara"].ToString() == "Catharine") ? SubCharaType.CATHARINE : SubCharaType.JEANBABA;
			_opening_data[i].word = table["word"].ToString();
		}
	}

	private static Hashtable _getOpeningDataFromTextAsset()
	{
		string file_path = "_Text/opening";

        TextAsset ta = Resources.Load(file_path, typeof(TextAsset)) as TextAsset;

		if (ta == null)
		{
			LHDebug.Log(string.Format("Not exist file: {0}", file_path));
			return null;
		}

		Hashtable tables = null;

		try
		{
			tables = JSON.JsonDecode(ta.text) as Hashtable;
		}
		catch
		{
			LHDebug.Log("OpeningData file not JsonDecoded...");
		}

		return tables;
	}
}
