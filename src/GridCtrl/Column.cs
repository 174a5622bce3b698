namespace GridCtrl
{
	/// <summary>
	/// <c>Column</c> – столбец сетки; Size is its width in pixels.
	/// </summary>
	public class Column : GridObject
	{
		public Column(Grid gr_id, uint defaultSize) : base(gr_id, defaultSize)
		{
		}

		public override ObjectType GetObjectType()
		{
			return ObjectType.Column;
		}
	}
}
