// Stand-in for UnityEngine.MonoBehaviour and its coroutines (IEnumerator steps, WaitForSeconds,
// a WWW, nested IEnumerators and coroutines), Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken, _Started, _EnabledCalled;
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			c.Step();
			if (!c.Done) Engine.Coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = Engine.Call(this, methodName, value) as IEnumerator;
			if (routine == null) return null;
			var c = StartCoroutine(routine);
			c.MethodName = methodName;
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(string methodName) => Engine.Coroutines.RemoveAll(c => c.Owner == this && c.MethodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Engine.Coroutines.RemoveAll(c => c.Owner == this && c.Routine == routine);
		public void StopCoroutine(Coroutine routine) => Engine.Coroutines.Remove(routine);
		public void StopAllCoroutines() => Engine.Coroutines.RemoveAll(c => c.Owner == this);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.Invokes.Add(new Engine.PendingInvoke { Owner = this, Method = methodName, At = Time.time + time, Repeat = repeatRate });
		public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.Owner == this);
		public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
		public bool IsInvoking(string methodName) => Engine.Invokes.Any(i => i.Owner == this && i.Method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal string MethodName;
		readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		object _Waiting;
		float _WaitUntil;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner; Routine = routine; _Stack.Push(routine);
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
