/*
 * Each call adds a component that waits, sets the end value and removes itself.
 */
using System;
using System.Collections;
using UnityEngine;

// Stand-in for the iTween library: nothing is drawn, so after "time" seconds of game time the end value is set and "oncomplete" is sent.

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutExpo,
	}

	private enum Kind
	{
		MoveTo,
		MoveAdd,
		ScaleTo,
	}

	private Kind _kind;
	private Hashtable _args;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd count drops the last argument, unlike iTween, which logs an error and returns
		// null.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		_start(target, Kind.MoveTo, args);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		_start(target, Kind.MoveAdd, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		_start(target, Kind.ScaleTo, args);
	}

	private static void _start(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = args;
		tween.StartCoroutine(tween._run());
	}

	private IEnumerator _run()
	{
		float time = _args.ContainsKey("time") ? Convert.ToSingle(_args["time"]) : 0f;
		if (time > 0f) {
			yield return new WaitForSeconds(time);
		}

		switch (_kind) {
		case Kind.MoveTo:
			transform.position = _apply(transform.position, false);
			break;
		case Kind.MoveAdd:
			transform.position = _apply(transform.position, true);
			break;
		case Kind.ScaleTo:
			transform.localScale = (Vector3)_args["scale"];
			break;
		}

		Destroy(this);

		if (_args.ContainsKey("oncomplete")) {
			GameObject target = _args.ContainsKey("oncompletetarget") ? (GameObject)_args["oncompletetarget"] : gameObject;
			target.SendMessage((string)_args["oncomplete"]);
		}
	}

	// applies "x"/"y" as the end value (or as the amount to add)
	private Vector3 _apply(Vector3 v, bool add)
	{
		if (_args.ContainsKey("x")) { v.x = (add ? v.x : 0f) + Convert.ToSingle(_args["x"]); }
		if (_args.ContainsKey("y")) { v.y = (add ? v.y : 0f) + Convert.ToSingle(_args["y"]); }
		return v;
	}
}
