// Google Play billing plug-in stand-in: GoogleIABManager, the plug-in's object that receives the store's answers and raises them as events.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The events the store's answers come as. As with the real plug-in, an answer comes on a later frame:
/// the stand-in hands each one to a hidden "GoogleIABManager" object that raises it after the given game
/// time. Answers still pending when the engine is reset are dropped with that object.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager _instance;

	internal static void Later(float seconds, Action answer)
	{
		if (_instance == null)
		{
			var go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<GoogleIABManager>();
		}
		_instance.StartCoroutine(Answer(seconds, answer));
	}

	static IEnumerator Answer(float seconds, Action answer)
	{
		yield return new WaitForSeconds(seconds);
		answer();
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }

	internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
}
