namespace Belsavel.UI
{
	/// <summary>
	/// A width and a height.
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
