namespace GridCtrl
{
	/// <summary>
	/// <c>Row</c> – строка сетки; Size is its height in pixels.
	/// </summary>
	public class Row : GridObject
	{
		public Row(Grid grid, uint defaultSize) : base(grid, defaultSize)
		{
		}

		public override ObjectType GetObjectType()
		{
			return ObjectType.Row;
		}
	}
}
