// Unity engine stand-in: coroutines and the instructions they yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of what a coroutine may yield to wait.</summary>
	public class YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators, the innermost stepped first.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _waitingOn;
		float _resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			if (routine != null) _stack.Push(routine);
		}

		internal MonoBehaviour Owner { get; private set; }

		internal IEnumerator Routine { get; private set; }

		internal string MethodName { get; set; }

		internal bool IsDone { get; set; }

		internal bool WaitsForEndOfFrame { get { return _waitingOn is WaitForEndOfFrame; } }

		internal bool IsReady()
		{
			if (_waitingOn is WaitForSeconds) return Time.time >= _resumeTime;
			var coroutine = _waitingOn as Coroutine;
			if (coroutine != null) return coroutine.IsDone;
			var operation = _waitingOn as AsyncOperation;
			if (operation != null) return operation.isDone;
			return true;
		}

		internal void Step()
		{
			_waitingOn = null;
			while (!IsDone && _stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					IsDone = true;
					return;
				}
				if (IsDone) return;
				if (!moved)
				{
					_stack.Pop();
					continue;
				}
				object current = top.Current;
				var nested = current as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}
				var coroutine = current as Coroutine;
				if (coroutine != null && coroutine.IsDone) continue;
				_waitingOn = current;
				var wait = current as WaitForSeconds;
				if (wait != null) _resumeTime = Time.time + wait.Seconds;
				return;
			}
			IsDone = true;
			EngineLoop.ResumeWaitersOf(this);
		}

		/// <summary>Whether this coroutine waits on the given one.</summary>
		internal bool WaitsOn(Coroutine coroutine) { return _waitingOn == coroutine; }
	}

	/// <summary>Waits the given scaled seconds.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	/// <summary>Waits until the end of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A yield instruction that waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	/// <summary>A piece of work that finishes later; a coroutine can wait for it.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
