namespace Belsavel.Actions
{
	using Belsavel.Core;
	using UnityEngine;

	/// <summary>
	/// Sets alpha and interactable on the CanvasGroup of each of the given views (adding one where
	/// there is none); Undo gives each group back the values it had before Execute.
	/// </summary>
	public class GameActionSetCanvasGroupProperties : IGameAction
	{
		public float alpha = 1f;
		public bool interactable = true;

		private readonly GameObject[] _views;
		private float[] _previousAlpha;
		private bool[] _previousInteractable;

		public GameActionSetCanvasGroupProperties(GameObject[] views)
		{
			_views = views ?? new GameObject[0];
		}

		public void Execute()
		{
			_previousAlpha = new float[_views.Length];
			_previousInteractable = new bool[_views.Length];

			for (int i = 0; i < _views.Length; i++)
			{
				if (_views[i] == null)
				{
					continue;
				}

				var canvasGroup = _views[i].GetOrAddComponent<CanvasGroup>();
				_previousAlpha[i] = canvasGroup.alpha;
				_previousInteractable[i] = canvasGroup.interactable;

				canvasGroup.alpha = alpha;
				canvasGroup.interactable = interactable;
			}
		}

		public void Stop()
		{
		}

		/// <summary>
		/// Does nothing before Execute; views destroyed since are skipped.
		/// </summary>
		public void Undo()
		{
			if (_previousAlpha == null)
			{
				return;
			}

			for (int i = 0; i < _views.Length; i++)
			{
				if (_views[i] == null)
				{
					continue;
				}

				var canvasGroup = _views[i].GetComponent<CanvasGroup>();
				if (canvasGroup != null)
				{
					canvasGroup.alpha = _previousAlpha[i];
					canvasGroup.interactable = _previousInteractable[i];
				}
			}

			_previousAlpha = null;
			_previousInteractable = null;
		}
	}
}
