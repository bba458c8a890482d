// Stand-in for UnityEngine.MonoBehaviour and its coroutines (IEnumerator steps, WaitForSeconds,
// a WWW, nested IEnumerators and coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken, _Started, _EnabledCalled;

		/// <summary>
		/// This stub starts the routine even when the object is inactive. Unity instead logs an
		/// error and does not start a coroutine on an inactive object.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			c.Step();
			if (!c.Done) Engine.Coroutines.Add(c);
			return c;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		object _Waiting;
		float _WaitUntil;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner; _Stack.Push(routine);
		}

		internal bool WaitsForEndOfFrame => _Waiting is WaitForEndOfFrame;
		internal bool Ready => _Waiting switch
		{
			WaitForSeconds _ => Time.time >= _WaitUntil - 1e-4f,
			WWW w => w.isDone,
			Coroutine c => c.Done || !Engine.Coroutines.Contains(c),
			_ => true,
		};

		/// <summary>Runs the routine up to its next yield; a nested IEnumerator runs at once.</summary>
		internal void Step()
		{
			_Waiting = null;
			while (_Stack.Count > 0)
			{
				var top = _Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Done = true; return; }
				if (!moved) { _Stack.Pop(); continue; }
				var current = top.Current;
				if (current is IEnumerator nested) { _Stack.Push(nested); continue; }
				_Waiting = current;
				if (current is WaitForSeconds w) _WaitUntil = Time.time + w.Seconds;
				return;
			}
			Done = true;
		}
	}
}
