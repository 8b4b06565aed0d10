using UnityEngine;
using Belsavel.Core;

/// <summary>
/// Points an arrow at its object to draw the player's eye: a child object "BouncingArrow" that
/// bounces on the far side of the object from where it points, shifted by Offset. The arrow goes
/// away (and this behaviour with it) on any touch when DismissOnAnyTouch is set, after
/// AutomaticDismissDuration seconds when that is above zero, or when the behaviour is destroyed.
/// </summary>
public class BouncingArrowBehaviour : MonoBehaviour
{
	private const string kArrowName = "BouncingArrow";
	private const float kRestDistance = 1.0f;
	private const float kBounceHeight = 0.5f;
	private const float kBouncesPerSecond = 2.0f;

	private GameObject _arrow;
	private float _automaticDismissDuration;
	private float _elapsed;

	/// <summary>
	/// Zero or less keeps the arrow until it is dismissed otherwise. Setting it restarts the count.
	/// </summary>
	public float AutomaticDismissDuration
	{
		get { return _automaticDismissDuration; }
		set
		{
			_automaticDismissDuration = value;
			_elapsed = 0f;
		}
	}

	public bool DismissOnAnyTouch { get; set; }

	public Direction Direction { get; set; }

	public Vector3 Offset { get; set; }

	void Awake()
	{
		_arrow = new GameObject(kArrowName);
		_arrow.transform.SetParent(transform, false);
		PlaceArrow(0f);
	}

	void OnDestroy()
	{
		if (_arrow != null)
		{
			Destroy(_arrow);
		}
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		// A touch begins in the frame the first finger goes down.
		bool touched = DismissOnAnyTouch && Input.GetMouseButtonDown(0);
		if (touched || (_automaticDismissDuration > 0f && _elapsed >= _automaticDismissDuration))
		{
			Dismiss();
			return;
		}

		// Up and down twice a second: the sine squared runs from 0 to 1 and back each half turn.
		float wave = Mathf.Sin(_elapsed * Mathf.PI * kBouncesPerSecond);
		PlaceArrow(kBounceHeight * wave * wave);
	}

	private void PlaceArrow(float bounce)
	{
		_arrow.transform.localPosition = Offset - PointingVector() * (kRestDistance + bounce);
	}

	private Vector3 PointingVector()
	{
		switch (Direction)
		{
			case Direction.Down:
			default:
				return Vector3.down;
		}
	}

	private void Dismiss()
	{
		Destroy(this);
	}
}
