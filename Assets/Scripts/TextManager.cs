/*
 * Static text table loaded from a Resources text asset. init reads _Text/<formatName>, splits it
 * into lines and parses key=value pairs into two dictionaries. Values containing a comma go to
 * _arrTexts as arrays, and the others go to _texts. getText returns an empty string for an unknown
 * key, getArrText returns null, and the check methods only test whether a key is present.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextManager {
	////////////////////////////////////////////
	//
	// メッセージデータ管理用クラス
	//
	////////////////////////////////////////////
	private static string text_path_format = "_Text/{0}";
		
	public static Dictionary<string, string  > _texts = new Dictionary<string, string  >();
	public static Dictionary<string, string[]> _arrTexts = new Dictionary<string, string[]>();

	static private bool is_init = false;

	//______________________________________________________________________________________________
	// データ取り出し
	static public void init(string formatName) {
		// is_init is set even when the asset is missing, so init reads at most one asset per run,
		// whatever name later calls pass.
		if (is_init) {
			return;
		}
		string[] dataArray = _getDataArrayFromTextAsset(formatName);
		_setTexts(dataArray);
		is_init = true;
	}

	//______________________________________________________________________________________________
	// データ取り出し
	static public string getText(string key) {
		// キー判定
		if (!_texts.ContainsKey(key)) {
			LHDebug.Log(string.Format("存在しないKEY名です: {0}", key));
			return string.Empty;
		}
		return _texts[key];
	}
	//______________________________________________________________________________________________
	// データ取り出し
	static public string[] getArrText(string key) {
		// キー判定
		if (!_arrTexts.ContainsKey(key)) {
			LHDebug.Log(string.Format("存在しないKEY名です: {0}", key));
			return null;
		}
		return _arrTexts[key];
	}

	static public bool checkText(string key){
		bool flg = false;
		
		if(_texts.ContainsKey(key)){
			flg = true;
		}

		return flg;
	}
	static public bool checkArrText(string key){
		bool flg = false;
		
		if(_arrTexts.ContainsKey(key)){
			flg = true;
		}
		
		return flg;
	}

	//______________________________________________________________________________________________
	// TextAssetからデータを取り出す
	static private string[] _getDataArrayFromTextAsset(string formatName) {
		string path = string.Format(text_path_format, formatName);
		
		// Resourceパスで読み込み
		TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if(textAsset == null){
			LHDebug.Log(path + "が存在しません");
			return null;
		}
		
		return textAsset.text.Split('\n');
	}

	//______________________________________________________________________________________________
	// テキスト整形
	static private void _setTexts(string[] arrTexts) {
		if (arrTexts == null) { return; }

		// New dictionaries replace the public static ones before parsing begins.
		_texts = new Dictionary<string, string>();
		_arrTexts = new Dictionary<string, string[]>();

		foreach (string textData in arrTexts) {
			if (textData.Trim() == string.Empty) { continue; }
			// A line must split into exactly two parts. "a=b" is kept, while "a=b=c" or a line
			// without '=' is logged and skipped, so values cannot contain '='.
			string[] splitText = textData.Split('=');
			if (splitText.Length != 2) {
				LHDebug.Log(string.Format("FormatError: [{0}]", textData));
				continue;
			}
			// An '@' in a value becomes a line break, so "Hi@there" is stored as two lines.
			splitText[1] = splitText[1].Replace("@", "\n");

			// 配列データが入ってる場合
			string[] test = splitText[1].Split(',');
			if (test.Length > 1){
				if (_arrTexts.ContainsKey(splitText[0])) {
					LHDebug.Log(string.Format("TextManager:ConflictKey:{0}", splitText[0]));
					continue;
				}
				_arrTexts.Add(splitText[0], test);
			}
			else{
				// テキストの辞書に設定
				if (_texts.ContainsKey(splitText[0])) {
					LHDebug.Log(string.Format("TextManager:ConflictKey:{0}", splitText[0]));
					continue;
				}
				_texts.Add(splitText[0], splitText[1]);
			}
		}
	}

}// public class TextManager
