// The start: does the Unity player's part — loads the first scene, runs frames and takes typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player;

/// <summary>
/// Runs a headless player: Main turns logging on or off, Boot registers the scene table with Host
/// and opens the "Boot" scene, then each line of standard input is one command until input ends or
/// "quit" arrives. Commands find their object through Find, which matches a name, a path suffix, or
/// "NAME#k" counted in the same order Show prints. They then drive Host: Touch and Slide press, act
/// and release with a frame between the steps, Tap simulates a button tap and runs one frame, Type
/// feeds text, and Send uses SendMessage. Bad input and refused actions are printed as "error: ..."
/// lines.
/// </summary>
public static class Program
{
	// シーン表を読み込み、最初のシーンを開く（テストもここから始める）
	public static void Boot()
	{
		Assembly.Load("Game");
		// The indexer overwrites any scene already registered under the same name instead of
		// failing on it.
		foreach (var kv in SceneTable.Scenes) Host.Scenes[kv.Key] = kv.Value;
		Host.LoadScene("Boot");
	}

	static void Main(string[] args)
	{
		// Logging is on with a "--log" argument or when GAME_LOG is exactly "1"; any other value
		// leaves it off.
		Host.LogEnabled = args.Contains("--log") || Environment.GetEnvironmentVariable("GAME_LOG") == "1";
		Boot();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most four pieces, so the last one keeps its spaces: "send obj Method some text"
			// gives parts[3] = "some text".
			var parts = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) continue;
			switch (parts[0])
			{
				case "wait":
					float s;
					// Invariant culture makes "0.5" parse the same under every locale; a missing
					// or unparsable number prints the usage line.
					if (parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Host.RunFor(s);
					else Console.WriteLine("error: wait SECONDS");
					break;
				case "show": Console.Write(Show()); break;
				case "scene": Console.WriteLine(string.Join(" ", Host.LoadedScenes)); break;
				case "send":
					if (parts.Length < 3) { Console.WriteLine("error: send OBJECT METHOD [ARG]"); break; }
					Send(parts[1], parts[2], parts.Length > 3 ? parts[3] : null);
					break;
				case "tap":
					if (parts.Length < 2) { Console.WriteLine("error: tap OBJECT"); break; }
					Tap(parts[1]);
					break;
				case "type":
					if (parts.Length < 2) { Console.WriteLine("error: type OBJECT TEXT"); break; }
					// This splits again into three pieces so every word after the object is kept,
					// since parts[3] would drop the third word: "type box hello big world" types
					// "hello big world". Missing text types "".
					Type(parts[1], line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
					break;
				case "touch": Touch(); break;
				case "slide":
					float v;
					if (parts.Length < 3 || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v)) { Console.WriteLine("error: slide OBJECT VALUE"); break; }
					Slide(parts[1], v);
					break;
				case "quit": return;
				default: Console.WriteLine("error: unknown command " + parts[0]); break;
			}
		}
	}

	// NAME か末尾のパス。NAME#k は show の順で k 番目に出ている同名の物、NAME#k/child はその子
	public static GameObject Find(string name)
	{
		var parts = name.Split('#');
		GameObject go = null;
		// The "#k" form applies only with exactly one '#' and a positive k; otherwise the whole
		// string, '#' included, goes through plain lookup.
		if (parts.Length == 2 && int.TryParse(parts[1].Split('/')[0], out int k) && k > 0)
		{
			// The "/" prefix stops "btn" from matching "my_btn". For "btn#2", this takes the
			// second active object whose path ends in "/btn", or null if there are fewer.
			var row = Host.AllActiveObjects().Where(g => ("/" + Host.PathOf(g)).EndsWith("/" + parts[0])).ElementAtOrDefault(k - 1);
			// For "btn#2/label" this gives "/label"; for "btn#2" it gives "".
			var rest = parts[1].Substring(parts[1].Split('/')[0].Length);
			// The search covers the k-th object itself and its descendants and returns the first
			// whose path ends with the remaining path.
			go = row == null || rest == "" ? row : row.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => ("/" + Host.PathOf(g)).EndsWith(rest));
		}
		else go = name.Contains("/") ? Host.AllActiveObjects().FirstOrDefault(g => ("/" + Host.PathOf(g)).EndsWith("/" + name)) : Host.Find(name);
		if (go == null) Console.WriteLine("error: no object " + name);
		return go;
	}

	static bool Is(Component c, params string[] names)
	{
		// Matching by simple type name up the base chain means subclasses of a named type also
		// match, without a compile-time reference to the type.
		for (var t = c.GetType(); t != null; t = t.BaseType) if (names.Contains(t.Name)) return true;
		return false;
	}

	public static string Show()
	{
		var sb = new System.Text.StringBuilder();
		sb.AppendLine("scene: " + string.Join(" ", Host.LoadedScenes));
		foreach (var go in Host.AllActiveObjects())
		{
			var line = Host.PathOf(go);
			foreach (var c in go.GetComponents<Component>())
			{
				if (Is(c, "SpriteText", "LHText"))
				{
					var p = c.GetType().GetProperty("Text") ?? c.GetType().GetProperty("text");
					var text = p?.GetValue(c) as string;
					// Escaping newlines keeps each object on a single output line.
					if (!string.IsNullOrEmpty(text)) line += " \"" + text.Replace("\n", "\\n") + "\"";
				}
				if (c is LHNumber num) line += " \"" + num.number + "\"";
				// Once a tag has been appended, the line ends in "]", so an object with several
				// acting buttons gets only one tag.
				if (Acts(c) && !line.EndsWith("]")) line += Enabled(c) ? " [button]" : " [button off]";
			}
			sb.AppendLine(line);
		}
		return sb.ToString();
	}

	public static bool Send(string obj, string method, string arg = null)
	{
		var go = Find(obj);
		if (go == null) return false;
		// The check covers public and non-public instance methods, so a missing method reports an
		// error and returns false instead of sending.
		bool has = go.GetComponents<MonoBehaviour>().Any(c =>
			c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method));
		if (!has) { Console.WriteLine("error: " + obj + " has no " + method); return false; }
		// The argument is passed as a string; the receiving method must accept one.
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// 押すと何かが起きるボタン：LHButton は場面のつなぎ先かコードが渡したデリゲート、UIButton は値の変化のデリゲート（LHButton の下のものはその LHButton）
	static bool Acts(Component c)
	{
		const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
		// An LHButton acts if it has a scene link (a target plus at least one method name) or if
		// any of its private push, press or release delegates is set.
		if (c is LHButton lh) return lh.cb_object != null && (lh.cb_push_method != "" || lh.cb_press_method != "" || lh.cb_release_method != "")
			|| new[] { "_pushDel", "_pressDel", "_releaseDel" }.Any(n => typeof(LHButton).GetField(n, own).GetValue(lh) != null);
		// A UIButton directly under an LHButton is left out, so that pair counts once, through the
		// LHButton.
		return c is UIButton ui && (c.transform.parent == null || c.transform.parent.gameObject.GetComponents<LHButton>().Length == 0) && typeof(UIButton).GetField("_changed_del", own).GetValue(ui) != null;
	}

	static bool Enabled(Component c)
	{
		// Only disabled LHButtons and UIButtons count as off; any other component counts as
		// enabled.
		return !(c is LHButton lh && !lh.is_enabled) && !(c is UIButton ui && !ui.controlIsEnabled);
	}

	// 画面を押して離す（指のように、間に一こま）
	public static void Touch()
	{
		// The press and the release land in separate frames, so a down followed by an up can be
		// seen.
		Host.Press(Vector3.zero);
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	// スライダーかスクロールリストに指を置き、値（位置 0～1。LHScrollList は指で引く長さ）を動かして離す
	public static bool Slide(string obj, float value)
	{
		var go = Find(obj);
		// Each search covers the object and its descendants. The order of preference is UISlider,
		// then UIScrollList, then LHScrollList.
		var slider = go?.GetComponentsInChildren<UISlider>().FirstOrDefault();
		var list = go?.GetComponentsInChildren<UIScrollList>().FirstOrDefault();
		var lh = go?.GetComponentsInChildren<LHScrollList>().FirstOrDefault();
		// If Find returned null it has already printed its error, so none is printed here.
		if (slider == null && list == null && lh == null) { if (go != null) Console.WriteLine("error: no slider on " + obj); return false; }
		if (slider != null ? !slider.controlIsEnabled : list != null ? !list.controlIsEnabled : !lh.is_ready) { Console.WriteLine("error: " + obj + " did not take the slide"); return false; }
		Host.Press(Vector3.zero);
		Host.Frame();
		// The value changes between the press frame and the release frame. For a vertical
		// LHScrollList, value 0.3 moves the camera by (0, -0.3); for a horizontal one it moves by
		// (0.3, 0).
		if (slider != null) slider.Value = value;
		else if (list != null) list.ScrollListTo(value);
		else lh.moveCamera(lh.orientation == LHScrollList.Orientation.VERTICAL ? new Vector2(0f, -value) : new Vector2(value, 0f));
		Host.Release();
		Host.Frame();
		return true;
	}

	// UIButton か、LHButton が init で子に作った UIButton を押して離す。
	// 画像のない LHButton は LHSpriteManager.Awake がするように init してから押す。無効なボタンは押せない
	public static bool Tap(string obj)
	{
		var go = Find(obj);
		if (go == null) return false;
		// An object with no component that passes Acts is refused before anything is built or
		// pressed.
		if (!go.GetComponents<Component>().Any(Acts)) { Console.WriteLine("error: no button on " + obj); return false; }
		var lh = go.GetComponents<LHButton>().FirstOrDefault();
		if (lh != null && !lh.is_enabled) { Console.WriteLine("error: " + obj + " did not take the tap"); return false; }
		// Without a UIButton as a direct child, the LHButton is given one by calling init with a
		// 100×50, middle-centred area.
		if (lh != null && !go.GetComponentsInChildren<UIButton>().Any(b => b.transform.parent == go.transform)) lh.init(new Vector2(100, 50), SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER, null, null);
		// その物の UIButton か、その物の LHButton が子に作ったもの（子の部品のボタンではない）
		var button = go.GetComponents<UIButton>().FirstOrDefault() ?? go.GetComponentsInChildren<UIButton>().FirstOrDefault(b => b.transform.parent == go.transform);
		if (button == null) { Console.WriteLine("error: no button on " + obj); return false; }
		// A false return from SimulateTap means the button refused the tap; no frame is run in
		// that case.
		if (!button.SimulateTap()) { Console.WriteLine("error: " + obj + " did not take the tap"); return false; }
		// 指を離したこま（ボタンは 1 こまに 1 回しか受け付けない）
		Host.Frame();
		return true;
	}

	// 開いている文字入力ウィンドウか、UITextField にキーボードの入力を渡す
	public static bool Type(string obj, string text)
	{
		var go = Find(obj);
		if (go == null) return false;
		var comps = go.GetComponentsInChildren<MonoBehaviour>();
		// A TextFieldInput anywhere under the object wins over a UITextField, and its public
		// "input" method receives the text.
		var input = comps.FirstOrDefault(c => Is(c, "TextFieldInput"));
		if (input != null) { input.GetType().GetMethod("input").Invoke(input, new object[] { text }); return true; }
		var field = comps.FirstOrDefault(c => Is(c, "UITextField"));
		var sim = field?.GetType().GetMethod("SimulateInput");
		if (sim == null) { Console.WriteLine("error: no text field on " + obj); return false; }
		// Only a boolean false counts as a refusal; a method that returns nothing gives null,
		// which counts as taken.
		if (Equals(sim.Invoke(field, new object[] { text }), false)) { Console.WriteLine("error: " + obj + " did not take the text"); return false; }
		return true;
	}
}
