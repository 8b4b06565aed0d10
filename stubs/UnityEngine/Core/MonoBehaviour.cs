// Unity engine stand-in: MonoBehaviour, a scripted component with coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine and Invoke calls pass this behaviour to EngineLoop; StartCoroutine(string) finds
	/// the named method through MessageInvoker, private ones included.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine coroutine = StartCoroutine((IEnumerator)MessageInvoker.Call(this, methodName, null));
			coroutine.MethodName = methodName;
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(this, routine, null); }

		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutine(this, null, routine); }

		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutine(this, methodName); }

		public void StopAllCoroutines() { EngineLoop.StopCoroutine(this, null, null); }

		public void Invoke(string methodName, float time) { EngineLoop.ScheduleInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.ScheduleInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
