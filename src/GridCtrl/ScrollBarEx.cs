using System.Windows.Forms;

namespace GridCtrl
{
	/// <summary>
	/// <c>HScrollBarEx</c> 
	/// <para />
	/// – горизонтальная линейка 
	/// </summary>
	public class HScrollBarEx:HScrollBar
	{
		/// <summary>
		/// Selection requests routed here are ignored, so this path never selects the scroll bar.
		/// </summary>
		protected override void Select(bool directed, bool forward)
		{
		}
	}

	/// <summary>
	/// <c>VScrollBarEx</c>
	/// <para />
	/// – вертикальная линейка
	/// </summary>
	public class VScrollBarEx:VScrollBar
	{
		protected override void Select(bool directed, bool forward)
		{
		}
	}



}
