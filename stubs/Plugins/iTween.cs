// Stands in for the iTween plug-in: each tween is a component on its target that runs on the frame loop, with linear easing.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// With "looptype" set to "pingPong" this stub plays once and stops, where iTween plays back and
/// forth; any value other than "loop" counts as no loop.
/// </summary>
public class iTween : MonoBehaviour
{
	private enum Kind { Value, MoveTo, MoveBy, RotateTo }

	private Kind _kind;
	private Hashtable _args;
	private float _time, _delay, _elapsed, _fromValue, _toValue;
	private Vector3 _from, _to;
	private bool _loop, _started;

	// Keys are read case-blind: "easeType" and "easetype" are the same key.
	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = args;
		tween._time = Number(args, "time", 1f);
		tween._delay = Number(args, "delay", 0f);
		tween._loop = "loop".Equals(Convert.ToString(args["looptype"]), StringComparison.OrdinalIgnoreCase);
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay) return;
		if (!_started) Begin();
		float p = _time > 0f ? Mathf.Clamp01((_elapsed - _delay) / _time) : 1f;
		Apply(p);
		if (p < 1f) return;
		if (_loop)
		{
			_elapsed = _delay;
			return;
		}
		string complete = _args["oncomplete"] as string;
		// iTween sends "oncomplete" to "oncompletetarget" with "oncompleteparams" when they are
		// given; this stub ignores both keys and always sends to the tween's own object with no
		// argument.
		if (complete != null) gameObject.SendMessage(complete, SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}

	// As the game asks: MoveTo and RotateTo in local space (islocal), MoveBy in the object's own space (Space.Self).
	private void Begin()
	{
		_started = true;
		switch (_kind)
		{
			case Kind.Value:
				_fromValue = Number(_args, "from", 0f);
				_toValue = Number(_args, "to", 0f);
				break;
			case Kind.MoveTo:
				_from = transform.localPosition;
				_to = (Vector3)_args["position"];
				break;
			case Kind.MoveBy:
				_from = transform.position;
				_to = _from + transform.rotation * new Vector3(Number(_args, "x", 0f), Number(_args, "y", 0f), Number(_args, "z", 0f));
				break;
			case Kind.RotateTo:
				_from = transform.localEulerAngles;
				Vector3 to = (Vector3)_args["rotation"];
				_to = new Vector3(_from.x + Turn(_from.x, to.x), _from.y + Turn(_from.y, to.y), _from.z + Turn(_from.z, to.z));
				break;
		}
	}

	// The shorter way round from one angle to another, in degrees.
	private static float Turn(float from, float to)
	{
		return Mathf.Repeat(to - from + 180f, 360f) - 180f;
	}

	private void Apply(float p)
	{
		if (_kind == Kind.Value)
		{
			string update = _args["onupdate"] as string;
			if (update != null) gameObject.SendMessage(update, Mathf.Lerp(_fromValue, _toValue, p), SendMessageOptions.DontRequireReceiver);
			return;
		}
		Vector3 v = Vector3.Lerp(_from, _to, p);
		if (_kind == Kind.RotateTo) transform.localEulerAngles = v;
		else if (_kind == Kind.MoveBy) transform.position = v;
		else transform.localPosition = v;
	}
}
