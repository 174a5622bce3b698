using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace PmRemote
{
	/// <summary>
	/// Summary description for BoxDraw.
	/// </summary>
	public class BoxDraw : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components ;

		public BoxDraw()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			// Despite its name, the pen takes ForeColor, so the frame color follows the control's
			// foreground.
			Pen whitePen=new Pen(ForeColor);
			// The frame runs from 1 to Width-1 and Height-1. It sits one pixel in from the top and
			// left edges and on the last pixel at the right and bottom. For Width 100, x spans 1
			// to 99.
			pe.Graphics.DrawLine(whitePen,new Point(1,1),new Point(Width-1,1));					
			pe.Graphics.DrawLine(whitePen,new Point(Width-1,1),new Point(Width-1,Height-1));
			pe.Graphics.DrawLine(whitePen,new Point(Width-1,Height-1),new Point(1,Height-1));
			pe.Graphics.DrawLine(whitePen,new Point(1,Height-1),new Point(1,1));
			whitePen.Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
