namespace GridCtrl
{
	/// <summary>
	/// <c>Column</c> – столбец сетки; Size is its width in pixels.
	/// </summary>
	public class Column : GridObject
	{
		public Column(Grid grid, uint defaultSize) : base(grid, defaultSize)
		{
		}

		public override ObjectType GetObjectType()
		{
			return ObjectType.Column;
		}
	}
}
