using System.Collections.Generic;
using Belsavel.Core;

/// <summary>
/// Game-wide messages without arguments, named either by a MessageType or by a free string (the
/// name set on a prefab's listener). A MessageType is the same message as its name as a string.
/// </summary>
public static class Messenger
{
	/// <summary>
	/// The messages the code itself raises.
	/// </summary>
	public enum MessageType
	{
		CellReenterEditMode
	}

	private static readonly Dictionary<string, Callback> _listeners = new Dictionary<string, Callback>();

	public static void AddListener(MessageType messageType, Callback handler)
	{
		AddListener(messageType.ToString(), handler);
	}

	/// <summary>
	/// Adding the same handler twice makes it run twice per broadcast.
	/// </summary>
	public static void AddListener(string eventType, Callback handler)
	{
		Callback current;
		_listeners.TryGetValue(eventType, out current);
		_listeners[eventType] = current + handler;
	}

	public static void RemoveListener(MessageType messageType, Callback handler)
	{
		RemoveListener(messageType.ToString(), handler);
	}

	/// <summary>
	/// Removing a handler that was not added does nothing.
	/// </summary>
	public static void RemoveListener(string eventType, Callback handler)
	{
		Callback current;
		if (!_listeners.TryGetValue(eventType, out current))
		{
			return;
		}
		current -= handler;
		if (current == null)
		{
			_listeners.Remove(eventType);
		}
		else
		{
			_listeners[eventType] = current;
		}
	}
}
