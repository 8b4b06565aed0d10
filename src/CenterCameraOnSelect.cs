using UnityEngine;

using Belsavel.Actions;
using Belsavel.InputHandling;

/// <summary>
/// Centres the main camera on its object when the object is selected.
/// </summary>
public class CenterCameraOnSelect : MonoBehaviour, ISelectionSubscriber
{
	public void OnManagedSelection()
	{
		new GameActionCenterCameraOnTransform(transform).Execute();
	}

	public void OnManagedDeselection()
	{
	}

	public bool IsActive()
	{
		return isActiveAndEnabled;
	}
}
