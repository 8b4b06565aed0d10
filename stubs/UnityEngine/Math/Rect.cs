// Unity engine stand-in: Rect.
namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned rectangle given by its minimum corner (x, y) and its size.
	/// </summary>
	public struct Rect
	{
		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rect(float x, float y, float width, float height)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		public float x
		{
			get { return _x; }
		}

		public float y
		{
			get { return _y; }
		}

		public float width
		{
			get { return _width; }
		}

		public float height
		{
			get { return _height; }
		}

		/// <summary>
		/// The minimum corner; setting it moves the rectangle and keeps its size.
		/// </summary>
		public Vector2 position
		{
			get { return new Vector2(_x, _y); }
			set
			{
				_x = value.x;
				_y = value.y;
			}
		}

		/// <summary>
		/// True when the two share some area; rectangles that only touch at an edge do not overlap.
		/// </summary>
		public bool Overlaps(Rect other)
		{
			return other._x + other._width > _x
				&& other._x < _x + _width
				&& other._y + other._height > _y
				&& other._y < _y + _height;
		}
	}
}
