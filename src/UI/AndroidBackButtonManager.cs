using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Hands the Android back key (Escape) to one handler: the one added last and not yet removed.
	/// Handlers form a stack, so a dialog shown over the HUD takes the key until it closes, and the
	/// HUD's handler is reached again once no dialog is left.
	/// </summary>
	public class AndroidBackButtonManager : Singleton<AndroidBackButtonManager>
	{
		private readonly List<Action> _handlers = new List<Action>();

		/// <summary>
		/// Adding pushes a handler; removing takes out the topmost entry equal to it.
		/// </summary>
		public event Action AndroidBackButtonPressedStack
		{
			add
			{
				if (value != null)
				{
					_handlers.Add(value);
				}
			}
			remove
			{
				int index = _handlers.LastIndexOf(value);
				if (index >= 0)
				{
					_handlers.RemoveAt(index);
				}
			}
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && _handlers.Count > 0)
			{
				_handlers[_handlers.Count - 1]();
			}
		}
	}
}
