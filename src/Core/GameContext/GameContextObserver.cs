using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Watches one property of the game context for the object it sits on. Each new value is sent
	/// to that object's components as the message "GameContextUpdated" with a
	/// GameContextUpdatedArgs, so the owner's handler may be private.
	/// </summary>
	public class GameContextObserver : MonoBehaviour, IPropertyObserver<GameContextMessage>
	{
		/// <summary>
		/// The observed property and its new value.
		/// </summary>
		public class GameContextUpdatedArgs
		{
			public string key;
			public object value;

			public GameContextUpdatedArgs(string key, object value)
			{
				this.key = key;
				this.value = value;
			}
		}

		#region Members
		public string propertyName;
		public IPropertyObservable<GameContextMessage> provider;

		private IDisposable _subscription;
		#endregion

		#region Methods
		/// <summary>
		/// Subscribes to the provider for propertyName; set both first. Subscribing again ends the
		/// earlier subscription.
		/// </summary>
		public void Subscribe()
		{
			Unsubscribe();
			if (provider == null)
			{
				Debug.LogWarning("No game context to observe for " + propertyName);
				return;
			}
			_subscription = provider.Subscribe(this);
		}

		private void Unsubscribe()
		{
			if (_subscription != null)
			{
				_subscription.Dispose();
				_subscription = null;
			}
		}

		private void OnDestroy()
		{
			Unsubscribe();
		}
		#endregion

		#region IPropertyObserver
		public string GetObservedProperty()
		{
			return propertyName;
		}

		public void OnNext(GameContextMessage value, object propertyValue)
		{
			SendMessage("GameContextUpdated", new GameContextUpdatedArgs(propertyName, propertyValue));
		}

		public void OnError(Exception exception)
		{
			Debug.LogWarning("Game context error for " + propertyName + ": " + exception.Message);
		}

		/// <summary>
		/// The provider is going away; the subscription ends.
		/// </summary>
		public void OnCompleted()
		{
			Unsubscribe();
		}
		#endregion
	}
}
