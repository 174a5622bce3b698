namespace GridCtrl
{
	/// <summary>
	/// <c>Row</c> – строка сетки; Size is its height in pixels.
	/// </summary>
	public class Row : GridObject
	{
		public Row(Grid gr_id, uint defaultSize) : base(gr_id, defaultSize)
		{
		}

		public override ObjectType GetObjectType()
		{
			return ObjectType.Row;
		}
	}
}
