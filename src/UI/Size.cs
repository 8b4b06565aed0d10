namespace Belsavel.UI
{
	/// <summary>
	/// A width and a height, in UI units, such as the size of a collection element.
	/// </summary>
	public struct Size
	{
		public float width;
		public float height;

		public Size(float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
