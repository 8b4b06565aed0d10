// Unity engine stand-in: Slider.
namespace UnityEngine.UI
{
	/// <summary>
	/// A value kept between a minimum and a maximum (0 and 1 unless the prefab sets them).
	/// </summary>
	public class Slider : Selectable
	{
		[SerializeField] private float _minValue;
		[SerializeField] private float _maxValue = 1f;
		private float _value;

		public float value
		{
			get { return _value; }
			set { _value = Mathf.Clamp(value, _minValue, _maxValue); }
		}
	}
}
