/*
 * Copies the configured camera zoom limits onto a sibling CameraBoundaryChecker once, during the
 * first Update.
 */
using UnityEngine;

using Belsavel.Game;
using Belsavel.CameraTools;

public class CameraBoundaryLoader : MonoBehaviour 
{
	void Update()
	{
		CameraBoundaryChecker boundaryChecker = GetComponent<CameraBoundaryChecker>();
		if (boundaryChecker != null)
		{
			boundaryChecker.cameraMinHeight = Singleton<AppConstants>.Instance.MinCameraZoom;
			boundaryChecker.cameraMaxHeight = Singleton<AppConstants>.Instance.MaxCameraZoom;		
		}
		
		// Destroys only this component, so the copy never repeats.
		Destroy(this);
	}
}
